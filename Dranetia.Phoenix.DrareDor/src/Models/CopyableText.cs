namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// A text shown in a header or cell, and whether the user may copy it (placeholders such as "mixed values"
    /// are not copyable).
    /// </summary>
    public class CopyableText
    {
        public CopyableText(string text, bool isCopyable)
        {
            Text = text;
            IsCopyable = isCopyable;
        }

        public string Text { get; }

        public bool IsCopyable { get; }

        public override string ToString() => Text;
    }
}
