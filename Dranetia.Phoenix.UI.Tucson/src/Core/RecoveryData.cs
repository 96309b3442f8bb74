namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Class to manage state and backoff related to video recovery.
    /// </summary>
    public class RecoveryData
    {
        /// <summary>
        /// Doubling from 250 ms gives 250, 500, ... 64000, 128000; the next doubling to 256000
        /// exceeds the cap.
        /// </summary>
        private const uint MAX_RECOVERY_TIME_MS = 128000;     // 128 seconds
        private const uint STARTING_RECOVERY_TIME_MS = 250;   // 250 milliseconds
        public StreamRecoveryState StreamRecoveryState { get; set; }
        public double RecoveryTime { get; private set; }

        public RecoveryData()
        {
            StreamRecoveryState = StreamRecoveryState.None;
            RecoveryTime = STARTING_RECOVERY_TIME_MS;
        }

        /// <summary>
        /// Attempts to increase the backoff timer.
        /// </summary>
        /// <returns>True if the timer was increased, false if it is larger than 128 seconds.</returns>
        public bool TryIncreaseRecoveryTime()
        {
            var newRecoveryTime = RecoveryTime * 2;
            // Past the cap the time is clamped to 128000 and false is returned; further calls keep
            // returning false until a reset.
            if (newRecoveryTime > MAX_RECOVERY_TIME_MS)
            {
                RecoveryTime = MAX_RECOVERY_TIME_MS;
                return false;
            }
            RecoveryTime = newRecoveryTime;
            return true;
        }

        /// <summary>
        /// Resets recovery back to its initial state.
        /// </summary>
        public void ResetRecovery()
        {
            // Resets both the backoff and the state so the next failure starts again at 250 ms.
            RecoveryTime = STARTING_RECOVERY_TIME_MS;
            StreamRecoveryState = StreamRecoveryState.None;
        }
    }
}
