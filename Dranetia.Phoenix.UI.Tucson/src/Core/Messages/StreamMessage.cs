namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    /// <summary>
    /// The id is fixed at construction and identifies which stream command the message belongs to.
    /// </summary>
    public abstract class StreamMessage
    {
        protected StreamMessage(int id)
        {
            Id = id;
        }

        #region Properties

        /// <summary>
        /// Received stream message command id.
        /// </summary>
        public int Id { get; private set; }

        #endregion
    }
}
