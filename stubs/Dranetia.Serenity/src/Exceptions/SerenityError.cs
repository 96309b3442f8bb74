// Stand-in for the video server's client SDK (Dranetia.Serenity): the error body a server answers with.
namespace Dranetia.Serenity.Exceptions
{
    public class SerenityError
    {
        public SerenityCode Code { get; set; }

        public string Message { get; set; }

        /// <summary>True when the server refused a login only because the password must be changed first.</summary>
        public bool CanChangePassword { get; set; }
    }
}
