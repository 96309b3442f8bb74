// Stand-in for the video server's client SDK (Dranetia.Serenity): the values of a stored cell's PTZ status
// (ISerCell.PreviousPtzStatus); the client stores its CameraPtzStatus there, whose first value is "no PTZ".
namespace Dranetia.Serenity.Interfaces.Custom
{
    public static class PtzStatus
    {
        public const int Off = 0;
    }
}
