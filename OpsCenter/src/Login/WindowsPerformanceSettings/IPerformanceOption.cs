/*
 * One Windows performance setting that can report and apply its optimal value.
 */
namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings
{
    public interface IPerformanceOption
    {
        bool IsOptimal { get; }
        void SetOptimalValue();
    }
}
