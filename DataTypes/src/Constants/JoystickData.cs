/*
 * Holds one joystick reading as four integer axes on a 0 to 100 scale centred at 50, and derives
 * direction flags and a direction ID from it.
 */
namespace DataTypes.Constants
{
    public class JoystickData
    {
        public const int Min = 0;
        public const int Mid = 50;
        public const int Max = 100;

        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }
        public int U { get; set; }

        public JoystickData()
        {
        }

        public JoystickData(int x, int y, int z, int u)
        {
            X = x;
            Y = y;
            Z = z;
            U = u;
        }

        public bool IsLeft => X < Mid;

        public bool IsRight => X > Mid;

        public bool IsUp => Y > Mid;

        public bool IsDown => Y < Mid;

        public bool IsZoomIn => Z > Mid;

        public bool IsZoomOut => Z < Mid;

        /// <summary>
        /// Push and pull need the exact extremes, 100 or 0, while the other flags react to any
        /// value past 50; IsCentered needs all four axes exactly at 50.
        /// </summary>
        public bool IsPushed => U == Max;

        public bool IsPulled => U == Min;

        public bool IsCentered => X == Mid && Y == Mid && Z == Mid && U == Mid;

        /// <summary>
        /// Folds each axis to Min, Mid or Max and joins letter and value, so X=73, Y=50, Z=10, U=50
        /// gives X100Y50Z0U50; values outside 0 to 100 fold the same way, 120 giving X100.
        /// </summary>
        public string DirectionId
        {
            get
            {
                var directionId = string.Empty;
                directionId += GetCoordinatePosition(X, "X");
                directionId += GetCoordinatePosition(Y, "Y");
                directionId += GetCoordinatePosition(Z, "Z");
                directionId += GetCoordinatePosition(U, "U");
                return directionId;
            }
        }

        private string GetCoordinatePosition(int position, string axis)
        {
            if (position > Mid)
            {
                return $"{axis}{Max}";
            }
            else if (position < Mid)
            {
                return $"{axis}{Min}";
            }
            else
            {
                return $"{axis}{Mid}";
            }
        }
    }
}
