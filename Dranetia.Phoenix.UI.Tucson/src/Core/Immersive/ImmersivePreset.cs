/*
 * A preset that stores an immersive X, Y, Z position; triggering it hands that position to the
 * injected immersive operations' RestoreState.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Ptz;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    public class ImmersivePreset : Preset
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;
        private readonly IImmersivePtzOperations _immersivePtzOperations;

        public double X
        {
            get { return _x; }
        }

        public double Y
        {
            get { return _y; }
        }

        public double Z
        {
            get { return _z; }
        }

        /// <summary>
        /// The base receives null for its third argument, while the delete and reposition callbacks
        /// pass straight through to it.
        /// </summary>
        public ImmersivePreset(
            string name,
            string description,
            Func<Task<bool>> delete,
            double x,
            double y,
            double z,
            IImmersivePtzOperations immersivePtzOperations,
            Func<Task<bool>> reposition)
            : base(name, description, null, delete, reposition)
        {
            _x = x;
            _y = y;
            _z = z;

            _immersivePtzOperations = immersivePtzOperations;
        }

        /// <summary>
        /// Returns the RestoreState task directly, so a caller awaiting Trigger waits for the
        /// restore and sees any exception it throws.
        /// </summary>
        public override Task Trigger()
        {
            return _immersivePtzOperations.RestoreState(X, Y, Z);
        }
    }
}
