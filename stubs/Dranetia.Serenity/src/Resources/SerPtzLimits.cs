// Stand-in for the video server's client SDK (Dranetia.Serenity): the ranges of a PTZ camera's positions and
// velocities, named as the server's resource names them (x, vx, vfocus...).
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Phoenix.Interfaces.Units;

    public class SerPtzLimits : ILimits
    {
        public ILimit x { get; set; }
        public ILimit y { get; set; }
        public ILimit z { get; set; }
        public ILimit vx { get; set; }
        public ILimit vy { get; set; }
        public ILimit vz { get; set; }
        public ILimit focus { get; set; }
        public ILimit vfocus { get; set; }
        public ILimit iris { get; set; }
        public ILimit viris { get; set; }

        ILimit ILimits.X => x;
        ILimit ILimits.Y => y;
        ILimit ILimits.Z => z;
        ILimit ILimits.VX => vx;
        ILimit ILimits.VY => vy;
        ILimit ILimits.VZ => vz;
        ILimit ILimits.Focus => focus;
        ILimit ILimits.VFocus => vfocus;
        ILimit ILimits.Iris => iris;
        ILimit ILimits.VIris => viris;
    }
}
