using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.Common.Model
{
    public static class SituationModelExtensions
    {
        /// <summary>The creation request of a situation (custom event) the user added.</summary>
        public static SerNewSituation ToSerNewSituation(this SituationModel situation) =>
            new SerNewSituation { Type = situation.EventType, Name = situation.Name, Severity = situation.Severity };
    }
}
