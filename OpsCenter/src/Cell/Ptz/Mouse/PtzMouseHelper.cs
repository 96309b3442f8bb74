/*
 * Turns a mouse position inside a video cell into PTZ drive values measured from the cell centre.
 * GetAngleFromCoordinates gives the pointer's angle in degrees, counter-clockwise from the right
 * with up positive. That angle feeds ComputeVelocityRatioFromAngle for the X/Y split,
 * GetDirectionMultiplierForAngle for the signs and GetDirectionForAngle for one of sixteen compass
 * sectors. GetVelocityForLocation picks a speed from nested ellipses scaled to the cell. The
 * centre and zone radii are computed once in the constructor, so later changes to CellWidth or
 * CellHeight do not move them.
 */
using System;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse
{
    public class PtzMouseHelper
    {
        public const double VELOCITY_PERCENT_0  = 0.0;
        public const double VELOCITY_PERCENT_05 = 0.05;
        public const double VELOCITY_PERCENT_10 = 0.1;
        public const double VELOCITY_PERCENT_20 = 0.2;
        public const double VELOCITY_PERCENT_40 = 0.4;
        public const double VELOCITY_PERCENT_60 = 0.6;
        public const double VELOCITY_PERCENT_80 = 0.8;
        public const double VELOCITY_PERCENT_100 = 1.0;
        
        /// <summary>
        /// Semi-axes of the nested zones as fractions of half the cell's width and height; outside
        /// the 0.9 ellipse the speed is full.
        /// </summary>
        private const double ZONE0_PERCENTAGE_OF_RADIUS = 0.1; 
        private const double ZONE1_PERCENTAGE_OF_RADIUS = 0.2;
        private const double ZONE2_PERCENTAGE_OF_RADIUS = 0.4;
        private const double ZONE3_PERCENTAGE_OF_RADIUS = 0.5;
        private const double ZONE4_PERCENTAGE_OF_RADIUS = 0.75;
        private const double ZONE5_PERCENTAGE_OF_RADIUS = 0.9;

        private double zone0RadiusX = 0.0;
        private double zone1RadiusX = 0.0;
        private double zone2RadiusX = 0.0;
        private double zone3RadiusX = 0.0;
        private double zone4RadiusX = 0.0;
        private double zone5RadiusX = 0.0;

        private double zone0RadiusY = 0.0;
        private double zone1RadiusY = 0.0;
        private double zone2RadiusY = 0.0;
        private double zone3RadiusY = 0.0;
        private double zone4RadiusY = 0.0;
        private double zone5RadiusY = 0.0;

        /// <summary>
        /// Centre of the cell in pixels, used both as the ellipse centre and as the origin for
        /// angles.
        /// </summary>
        private double cellWidthHalf = 0.0;
        private double cellHeightHalf = 0.0;

        int _cellWidth = 0;
        int _cellHeight = 0;

        public PtzMouseHelper(int cellWidth, int cellHeight)
        {
            this.CellWidth = cellWidth;
            this.CellHeight = cellHeight;
            // CellWidth / 2 is integer division before the assignment to double, so a width of 641
            // gives 320, not 320.5.
            cellWidthHalf = this.CellWidth / 2;
            cellHeightHalf = this.CellHeight / 2;

            // Example for a 200 x 100 cell: the half sizes are 100 and 50, so zone 0 has semi-axes
            // 10 and 5 and zone 5 has 90 and 45.
            zone0RadiusX = this.cellWidthHalf * ZONE0_PERCENTAGE_OF_RADIUS;
            zone0RadiusY = this.cellHeightHalf * ZONE0_PERCENTAGE_OF_RADIUS;

            zone1RadiusX = this.cellWidthHalf * ZONE1_PERCENTAGE_OF_RADIUS;
            zone1RadiusY = this.cellHeightHalf * ZONE1_PERCENTAGE_OF_RADIUS;

            zone2RadiusX = this.cellWidthHalf * ZONE2_PERCENTAGE_OF_RADIUS;
            zone2RadiusY = this.cellHeightHalf * ZONE2_PERCENTAGE_OF_RADIUS;

            zone3RadiusX = this.cellWidthHalf * ZONE3_PERCENTAGE_OF_RADIUS;
            zone3RadiusY = this.cellHeightHalf * ZONE3_PERCENTAGE_OF_RADIUS;

            zone4RadiusX = this.cellWidthHalf * ZONE4_PERCENTAGE_OF_RADIUS;
            zone4RadiusY = this.cellHeightHalf * ZONE4_PERCENTAGE_OF_RADIUS;

            zone5RadiusX = this.cellWidthHalf * ZONE5_PERCENTAGE_OF_RADIUS;
            zone5RadiusY = this.cellHeightHalf * ZONE5_PERCENTAGE_OF_RADIUS;
        }

        public int CellWidth
        {
            get { return _cellWidth; }
            set { _cellWidth = value; }
        }

        public int CellHeight
        {
            get { return _cellHeight; }
            set { _cellHeight = value; }
        }  

        /// <summary>
        /// Zones are tested from the innermost outward and the first match wins, so each result
        /// covers the ring between two ellipses. Example in a 200 x 100 cell at (130, 50): dx = 30
        /// gives 9 for zone 0 and 2.25 for zone 1, both above 1, then 0.5625 for zone 2, so 0.2 is
        /// returned.
        /// </summary>
        public double GetVelocityForLocation(double x, double y)
        {
            if(InDeadZone(x, y))
            {
                // The centre zone still yields 0.05 rather than zero.
                return PtzMouseHelper.VELOCITY_PERCENT_05;
            }
            else if (In10PercentVelocityZone(x, y))
            {
                return PtzMouseHelper.VELOCITY_PERCENT_10;
            }
            else if (In20PercentVelocityZone(x, y))
            {
                return PtzMouseHelper.VELOCITY_PERCENT_20;
            }
            else if (In40PercentVelocityZone(x, y))
            {
                return PtzMouseHelper.VELOCITY_PERCENT_40;
            }
            else if (In60PercentVelocityZone(x, y))
            {
                return PtzMouseHelper.VELOCITY_PERCENT_60;
            }
            else if (In80PercentVelocityZone(x, y))
            {
                return PtzMouseHelper.VELOCITY_PERCENT_80;
            }
            else
            {
                return PtzMouseHelper.VELOCITY_PERCENT_100;
            }
        }

        private bool InDeadZone(double x, double y)
        {
            return InEllipse(x, y, cellWidthHalf, cellHeightHalf, zone0RadiusX, zone0RadiusY);
        }

        private bool In10PercentVelocityZone(double x, double y)
        {
            return InEllipse(x, y, cellWidthHalf, cellHeightHalf, zone1RadiusX, zone1RadiusY);
        }

        private bool In20PercentVelocityZone(double x, double y)
        {
            return InEllipse(x, y, cellWidthHalf, cellHeightHalf, zone2RadiusX, zone2RadiusY);
        }

        private bool In40PercentVelocityZone(double x, double y)
        {
            return InEllipse(x, y, cellWidthHalf, cellHeightHalf, zone3RadiusX, zone3RadiusY);
        }

        private bool In60PercentVelocityZone(double x, double y)
        {
            return InEllipse(x, y, cellWidthHalf, cellHeightHalf, zone4RadiusX, zone4RadiusY);
        }

        private bool In80PercentVelocityZone(double x, double y)
        {
            return InEllipse(x, y, cellWidthHalf, cellHeightHalf, zone5RadiusX, zone5RadiusY);
        }

        /// <summary>
        /// Ellipse test ((x-h)/rx)^2 + ((y-k)/ry)^2 &lt;= 1, with points on the boundary counted as
        /// inside. A zero radius makes a term infinite or NaN, so the test fails for every point. A
        /// cell whose half width or half height is 0 therefore always gets full speed.
        /// </summary>
        private bool InEllipse(double x, double y, double h, double k, double rx, double ry)
        {
            var x1 = Math.Pow((x - h), 2);
            var y1 = Math.Pow((y - k), 2);

            var rx1 = Math.Pow(rx, 2);
            var ry1 = Math.Pow(ry, 2);

            var dividedX = x1 / rx1;
            var dividedY = y1 / ry1;

            double sum = dividedX + dividedY;

            return (sum <= 1);
        }

        /// <summary>
        /// Screen y grows downward, so yValue is negated to make up positive. Example in a 200 x
        /// 100 cell: (100, 0) gives atan2(50, 0) = 90 and (200, 50) gives 0. The result is rounded
        /// to one decimal place.
        /// </summary>
        public double GetAngleFromCoordinates(double x, double y)
        {
            double angle = 0.0;
            var xValue = x - cellWidthHalf;
            var yValue = y - cellHeightHalf;

            angle = RadianToDegree(Math.Atan2(-yValue, xValue));
            angle = Math.Round(angle, 1, MidpointRounding.AwayFromZero);

            // For (0, 50) in a 200 x 100 cell, yValue is 0, so -yValue is negative zero and Atan2
            // with xValue -100 returns -180; rounding can also land on -180. Folding it to 180
            // keeps results in (-180, 180], the range the sector tests cover.
            if(angle == -180)
                angle = 180.0;

            return angle;
        }

        /// <summary>
        /// Returns (X, Y) with the larger component fixed at 1. Within 45 degrees of horizontal, Y
        /// is |tan angle|; within 45 degrees of vertical, X is |cot angle|; each is rounded to two
        /// decimals. Example: 30 gives (1, 0.58), 60 gives (0.58, 1) and ±90 gives (0, 1). Angles
        /// such as -180 or NaN match no branch and return null.
        /// </summary>
        public Tuple<double, double> ComputeVelocityRatioFromAngle(double angle)
        {
            double angleInRadians = this.DegreeToRadian(angle);
            var velocityX = 1.0;
            var velocityY = 1.0;

            if((angle >= -45 && angle <= 45) || (angle > 135 && angle <= 180) || ((angle <= -135) && (angle > -180)))
            {
                velocityY = Math.Abs(Math.Round(Math.Tan(angleInRadians), 2));

                return new Tuple<double,double>(velocityX, velocityY);
            }
            else if(Math.Abs(angle) == 90)
            {
                return new Tuple<double, double>(0, velocityY);
            }
            else if((angle > 45 && angle <= 135) || ((angle > -135) && (angle < -45)))
            {
                velocityX = Math.Abs(Math.Round(1/Math.Tan(angleInRadians), 2));

                return new Tuple<double, double>(velocityX, velocityY);
            }

            return null;
        }

        /// <summary>
        /// Signs for X and Y by quadrant, with right and up positive: X is positive from -90 to 90,
        /// and Y is positive from 0 to 180. At the boundaries, 90 gives (1, 1), -90 gives (1, -1),
        /// 180 gives (-1, 1) and -180 gives (-1, -1). NaN or values beyond ±180 return null.
        /// </summary>
        public Tuple<int, int> GetDirectionMultiplierForAngle(double angle)
        {
            if((angle <= 90.0 && angle >= 0.0))
            {
                return new Tuple<int, int>(1, 1);
            }
            else if((angle <= 180.0 && angle > 90))
            {
                return new Tuple<int, int>(-1, 1);
            }
            else if((angle < 0.0) && (angle >= -90.0))
            {
                return new Tuple<int, int>(1, -1);
            }
            else if ((angle < -90) && (angle >= -180))
            {
                return new Tuple<int, int>(-1, -1);
            }

            return null;
        }

        /// <summary>
        /// Sectors are checked counter-clockwise from east. E, N, W and S each span 24 degrees and
        /// the twelve sectors between them span 22, which together cover all of (-180, 180]. Lower
        /// bounds are exclusive and upper bounds inclusive, except E, which includes -12. Exactly
        /// -180, NaN or values beyond ±180 return NONE.
        /// </summary>
        public PtzDirection GetDirectionForAngle(double angle)
        {
            if(IsAngleEast(angle))
            {
                return PtzDirection.E;
            }
            else if(IsAngleEastNorthEast(angle))
            {
                return PtzDirection.ENE;
            }
            else if(IsAngleNorthEast(angle))
            {
                return PtzDirection.NE;
            }
            else if(IsAngleNorthNorthEast(angle))
            {
                return PtzDirection.NNE;
            }
            else if(IsAngleNorth(angle))
            {
                return PtzDirection.N;
            }
            else if(IsAngleNorthNorthWest(angle))
            {
                return PtzDirection.NNW;
            }
            else if(IsAngleNorthWest(angle))
            {
                return PtzDirection.NW;
            }
            else if(IsAngleWestNorthWest(angle))
            {
                return PtzDirection.WNW;
            }
            else if(IsAngleWest(angle))
            {
                return PtzDirection.W;
            }
            else if(IsAngleWestSouthWest(angle))
            {
                return PtzDirection.WSW;
            }
            else if(IsAngleSouthWest(angle))
            {
                return PtzDirection.SW;
            }
            else if(IsAngleSouthSouthWest(angle))
            {
                return PtzDirection.SSW;
            }
            else if(IsAngleSouth(angle))
            {
                return PtzDirection.S;
            }
            else if(IsAngleSouthSouthEast(angle))
            {
                return PtzDirection.SSE;
            }
            else if(IsAngleSouthEast(angle))
            {
                return PtzDirection.SE;
            }
            else if(IsAngleEastSouthEast(angle))
            {
                return PtzDirection.ESE;
            }

            return PtzDirection.NONE;
        }

        private bool IsAngleEast(double angleInDegrees)
        {
            return (angleInDegrees <= 12.0) && (angleInDegrees >= -12.0);
        }

        private bool IsAngleEastNorthEast(double angleInDegrees)
        {
            return (angleInDegrees > 12.0) && (angleInDegrees <= 34.0);
        }

        private bool IsAngleNorthEast(double angleInDegrees)
        {
            return (angleInDegrees > 34.0) && (angleInDegrees <= 56.0);
        }

        private bool IsAngleNorthNorthEast(double angleInDegrees)
        {
            return (angleInDegrees > 56.0) && (angleInDegrees <= 78.0);
        }

        private bool IsAngleNorth(double angleInDegrees)
        {
            return (angleInDegrees > 78.0) && (angleInDegrees <= 102.0);
        }

        private bool IsAngleNorthNorthWest(double angleInDegrees)
        {
            return (angleInDegrees > 102.0) && (angleInDegrees <= 124.0);
        }

        private bool IsAngleNorthWest(double angleInDegrees)
        {
            return (angleInDegrees > 124.0) && (angleInDegrees <= 146.0);
        }

        private bool IsAngleWestNorthWest(double angleInDegrees)
        {
            return (angleInDegrees > 146.0) && (angleInDegrees <= 168.0);
        }

        private bool IsAngleWest(double angleInDegrees)
        {
            return ((angleInDegrees > 168.0) && (angleInDegrees <= 180)) || ((angleInDegrees > -180) && (angleInDegrees <= -168));
        }

        private bool IsAngleWestSouthWest(double angleInDegrees)
        {
            return (angleInDegrees > -168.0) && (angleInDegrees <= -146.0);
        }

        private bool IsAngleSouthWest(double angleInDegrees)
        {
            return (angleInDegrees > -146.0) && (angleInDegrees <= -124.0);
        }

        private bool IsAngleSouthSouthWest(double angleInDegrees)
        {
            return (angleInDegrees > -124.0) && (angleInDegrees <= -102.0);
        }

        private bool IsAngleSouth(double angleInDegrees)
        {
            return (angleInDegrees > -102.0) && (angleInDegrees <= -78.0);
        }

        private bool IsAngleSouthSouthEast(double angleInDegrees)
        {
            return (angleInDegrees > -78) && (angleInDegrees <= -56.0);
        }

        private bool IsAngleSouthEast(double angleInDegrees)
        {
            return (angleInDegrees > -56.0) && (angleInDegrees <= -34.0);
        }

        private bool IsAngleEastSouthEast(double angleInDegrees)
        {
            return (angleInDegrees > -34.0) && (angleInDegrees <= -12.0);
        }

        private double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }

        private double DegreeToRadian(double angle)
        {
            return  (Math.PI / 180) * angle;
        }
    }
}
