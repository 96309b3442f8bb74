// Stand-in for the video server's client SDK (Dranetia.Serenity): an error the client may catch.
// generated
namespace Dranetia.Serenity.Exceptions
{
    public class SerenityException : System.Exception
    {
        public SerenityException() { }

        public SerenityException(string message) : base(message) { }
    }
}
