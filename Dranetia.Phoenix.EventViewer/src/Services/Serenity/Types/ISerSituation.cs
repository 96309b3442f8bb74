namespace Dranetia.Phoenix.EventViewer.Services.Serenity.Types
{
    /// <summary>
    /// Defines a type of event that can occur on a Dranetia system. Events may have instances of
    /// the situation.
    /// </summary>
    internal interface ISerSituation
    {
        #region Properties

        /// <summary>
        /// Type of situation:
        /// SituationCategory/SituationSubCategory/SituationName
        /// </summary>
        string SituationType { get; }

        /// <summary>
        /// Notify is separate from AckNeeded, so a situation can notify without needing
        /// acknowledgement, and the reverse.
        /// </summary>
        bool Notify { get; }

        /// <summary>
        /// True if the situation needs to be acknowledged.
        /// </summary>
        bool AckNeeded { get; }
        #endregion

        /// <summary>
        /// Returns true if a situation is identical to this situation.
        /// </summary>
        /// <param name="situation">Situation to be compared</param>
        /// <returns>True if the situation provided is identical to this situation</returns>
        bool Equals(ISerSituation situation);
    }
}
