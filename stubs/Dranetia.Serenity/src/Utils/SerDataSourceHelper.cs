// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Utils
{
    public class SerDataSourceHelper
    {
        public object CheckAlarmStatusCallback { get; set; }
    }
}
