using System.Diagnostics;
using System.IO;

namespace Dranetia.Phoenix.Common.Logging
{
    /// <summary>
    /// Where a log call was made: <see cref="Here"/> reads the calling method, file and line from the stack.
    /// </summary>
    public class CallerDetails
    {
        private CallerDetails(StackFrame frame)
        {
            Member = frame.GetMethod()?.Name;
            File = Path.GetFileName(frame.GetFileName() ?? string.Empty);
            Line = frame.GetFileLineNumber();
        }

        public static CallerDetails Here => new CallerDetails(new StackFrame(1, true));

        public string Member { get; }

        public string File { get; }

        public int Line { get; }

        public override string ToString() => Line > 0 ? $"{Member} in {File}:{Line}" : Member;
    }
}
