// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerPtzLockState
    {
        public bool Lock { get; set; }

        public string Owner { get; set; }

        public SerPtzLockState()
        {
        }

        /// <summary>A lock request: held for the given seconds (null: until released), or a release.</summary>
        public SerPtzLockState(uint? expireSeconds, bool lockState)
        {
            ExpireSeconds = expireSeconds;
            Lock = lockState;
        }

        public uint? ExpireSeconds { get; set; }
    }
}
