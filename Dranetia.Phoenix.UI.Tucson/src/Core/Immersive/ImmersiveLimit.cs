/*
 * Keeps a base Limit whose bounds are the immersive bounds times a multiplier, and converts values
 * between the two scales using that same factor.
 */
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.Common.Units;
using Dranetia.Phoenix.Interfaces.Units;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    public class ImmersiveLimit : Limit
    {
        private readonly double _multiplier;

        /// <summary>
        /// Bounds are scaled before they reach the base, so (0, 1, 1000) gives a generic Limit of 0
        /// to 1000.
        /// </summary>
        public ImmersiveLimit(double min, double max, double multiplier) 
            : base(TranslateValueFromImmersiveToGeneric(min, multiplier), TranslateValueFromImmersiveToGeneric(max, multiplier))
        {
            _multiplier = multiplier;
        }

        public static double TranslateValueFromImmersiveToGeneric(double value, double multiplier)
        {
            return value * multiplier;
        }

        public double TranslateValueFromImmersiveToGeneric(double value)
        {
            return TranslateValueFromImmersiveToGeneric(value, _multiplier);
        }

        /// <summary>
        /// Reverses the scaling: 500 with a multiplier of 1000 gives 0.5.
        /// </summary>
        public double TranslateValueFromGenericToImmersive(double value)
        {
            return value / _multiplier;
        }

        public static readonly ImmersiveLimit EmptyLimit = new ImmersiveLimit(0, 0, 0);
    }
}
