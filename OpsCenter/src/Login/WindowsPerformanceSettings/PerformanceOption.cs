/*
 * Base for a setting with a current and an optimal value. IsOptimal compares the two with Equals,
 * and SetOptimalValue writes the optimal value into CurrentValue.
 */
namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings
{
    public abstract class PerformanceOption<T> : IPerformanceOption
    {
        public bool IsOptimal => CurrentValue.Equals(OptimalValue);

        public abstract T CurrentValue { get; set; }

        public abstract T OptimalValue { get; }

        public void SetOptimalValue()
        {
            CurrentValue = OptimalValue;
        }
    }
}
