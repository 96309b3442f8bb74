/*
 * The handler type for LoggerUtil.SystemCritical, which AddCriticalLogEntry invokes with CRITICAL
 * and the message.
 */
namespace elnoVex.Common
{
    public delegate void SystemCriticalResponse(LoggerUtil.LoggerUtil_Level level, string msg);
}
