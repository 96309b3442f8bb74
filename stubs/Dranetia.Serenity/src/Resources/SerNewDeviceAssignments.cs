// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerNewDeviceAssignments
    {
        public System.Collections.Generic.List<Dranetia.Serenity.Interfaces.ISerNewDeviceAssignment> Assignments { get; set; } = new System.Collections.Generic.List<Dranetia.Serenity.Interfaces.ISerNewDeviceAssignment>();
    }
}
