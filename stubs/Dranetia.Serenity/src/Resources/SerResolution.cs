// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerResolution
    {
        public SerResolution()
        {
        }

        public SerResolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>Reads a resolution written as "WIDTHxHEIGHT"; null when the text is not one.</summary>
        public static SerResolution FromStrimg(string text)
        {
            var parts = (text ?? string.Empty).Split('x', 'X');
            return parts.Length == 2 && int.TryParse(parts[0], out var width) && int.TryParse(parts[1], out var height)
                ? new SerResolution(width, height)
                : null;
        }

        public override string ToString() => Width + "x" + Height;
    }
}
