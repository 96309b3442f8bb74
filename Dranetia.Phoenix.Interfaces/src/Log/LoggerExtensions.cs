namespace Dranetia.Phoenix.Interfaces.Log
{
    /// <summary>
    /// A debug line that names the code that wrote it.
    /// </summary>
    public static class LoggerExtensions
    {
        public static void Debug(this ILogger logger, string message, string callerPath, string callerMember, int callerLine)
        {
            logger.Debug($"{message} ({callerMember} in {System.IO.Path.GetFileName(callerPath)}:{callerLine})");
        }
    }
}
