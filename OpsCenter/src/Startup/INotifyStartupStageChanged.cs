/*
 * Accepts a change to the current StartupStages value.
 */
namespace Dranetia.Phoenix.UI.Startup
{
    public interface INotifyStartupStageChanged
    {
        void ChangeStage(StartupStages newStage);
    }
}
