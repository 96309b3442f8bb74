using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace Dranetia.Phoenix.Common.Logging
{
    /// <summary>
    /// Where a log call was made: <see cref="Here"/> reads the calling method, file and line from the stack.
    /// </summary>
    public class CallerDetails
    {
        private CallerDetails(StackFrame frame)
        {
            // An async method runs in its state machine's MoveNext and a lambda in a method named <Member>b__..;
            // both are named by the member they are written in, as the callers that pass the member name do.
            var method = frame.GetMethod();
            string name = method?.Name == "MoveNext" && method.DeclaringType?.Name.StartsWith("<") == true ? method.DeclaringType.Name : method?.Name;
            Member = name != null && name.StartsWith("<") ? name.TrimStart('<').Split('>')[0] : name;
            File = Path.GetFileName(frame.GetFileName() ?? string.Empty);
            Line = frame.GetFileLineNumber();
        }

        // Not inlined, so the frame above it is always the caller's.
        public static CallerDetails Here { [MethodImpl(MethodImplOptions.NoInlining)] get => new CallerDetails(new StackFrame(1, true)); }

        public string Member { get; }

        public string File { get; }

        public int Line { get; }

        public override string ToString() => Line > 0 ? $"{Member} in {File}:{Line}" : Member;
    }
}
