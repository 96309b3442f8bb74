// Stand-in for the video server's client SDK (Dranetia.Serenity): an error the client may catch.
namespace Dranetia.Serenity.Exceptions
{
    public class NonUniqueSerPropertyException : System.Exception
    {
        public NonUniqueSerPropertyException() { }

        public NonUniqueSerPropertyException(string message) : base(message) { }

        public string PropertyName { get; set; }
    }
}
