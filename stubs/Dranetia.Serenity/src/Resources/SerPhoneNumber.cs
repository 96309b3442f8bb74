// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerPhoneNumber : Dranetia.Serenity.Interfaces.ISerPhoneNumber
    {
        public string Number { get; set; }

        public PhoneType PhoneType { get; set; }
    }
}
