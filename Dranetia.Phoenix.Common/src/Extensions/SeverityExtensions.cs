namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>
    /// The server ranks severity 1 (highest) to 10; the screens show it the other way round, 10 the highest.
    /// </summary>
    public static class SeverityExtensions
    {
        public static int SerToModelSeverity(this int serverSeverity) => 11 - serverSeverity;

        public static int ModelToSerSeverity(this int modelSeverity) => 11 - modelSeverity;
    }
}
