/*
 * Supplies fixed immersive axis limits as an ILimits. Position axes span 0 to 1 and velocity axes
 * span -1 to 1 on the immersive scale, each stored scaled by MULTIPLIER. Focus and iris all report
 * the shared empty limit.
 */
using Dranetia.Phoenix.Interfaces.Units;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    public class ImmersiveLimits : ILimits
    {
        /// <summary>
        /// With 1000, the 0 to 1 position range becomes 0 to 1000 in the generic base Limit, and
        /// the -1 to 1 velocity range becomes -1000 to 1000.
        /// </summary>
        public const double MULTIPLIER = 1000;

        private readonly ImmersiveLimit _x = new ImmersiveLimit(0, 1, MULTIPLIER);
        private readonly ImmersiveLimit _y = new ImmersiveLimit(0, 1, MULTIPLIER);
        private readonly ImmersiveLimit _z = new ImmersiveLimit(0, 1, MULTIPLIER);
        private readonly ImmersiveLimit _vx = new ImmersiveLimit(-1, 1, MULTIPLIER);
        private readonly ImmersiveLimit _vy = new ImmersiveLimit(-1, 1, MULTIPLIER);
        private readonly ImmersiveLimit _vz = new ImmersiveLimit(-1, 1, MULTIPLIER);

        ILimit ILimits.X => _x;

        ILimit ILimits.Y => _y;

        ILimit ILimits.Z => _z;

        ILimit ILimits.VX => _vx;

        ILimit ILimits.VY => _vy;

        ILimit ILimits.VZ => _vz;

        ILimit ILimits.Focus => ImmersiveLimit.EmptyLimit;

        ILimit ILimits.VFocus => ImmersiveLimit.EmptyLimit;

        ILimit ILimits.Iris => ImmersiveLimit.EmptyLimit;

        ILimit ILimits.VIris => ImmersiveLimit.EmptyLimit;

        /// <summary>
        /// These typed accessors return the same instances as the explicit ILimits members, so
        /// callers also get the conversion methods of ImmersiveLimit.
        /// </summary>
        public ImmersiveLimit X => _x;

        public ImmersiveLimit Y => _y;

        public ImmersiveLimit Z => _z;

        public ImmersiveLimit VX => _vx;

        public ImmersiveLimit VY => _vy;

        public ImmersiveLimit VZ => _vz;
    }
}
