/*
 * Holds a 2D vector whose X and Y only the class itself can change, and the static NormalizeVector
 * rescales a given vector in place to unit length. GetAngle normalizes both of its arguments,
 * which changes them, before GetAngleNorm takes the arccosine of their dot product.
 */
using System;

namespace CustomFunctions
{
    public class Vector2D
    {
        private const double Pi = 3.14159265359;
        private const double HalfPi = 1.57079632679;
        private const double ThreeHalvesPi = 4.71238898038;

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Angle
        {
            get
            {
                return Math.Atan2(Y, X);
            }
        }
        public double Magnitude
        {
            get
            {
                return Math.Sqrt((X * X) + (Y * Y));
            }
        }

        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// X is set to 1 or -1 by the half-plane the angle falls in, and Y is set to tan(angle)
        /// times X, so the result has the right direction but not unit length. For example, 3
        /// radians gives X = -1 and Y = -tan(3), about 0.14. The two vertical angles are handled
        /// first, where tangent has no finite value.
        /// </summary>
        public Vector2D(double angle)
        {
            if (angle == HalfPi || angle == Math.PI / 2)
            {
                X = 0;
                Y = 1;
                return;
            }

            else if (angle == ThreeHalvesPi || angle == 3 * Math.PI / 2)
            {
                X = 0;
                Y = -1;
                return;
            }

            if (angle < HalfPi || angle > ThreeHalvesPi)
            {
                X = 1;
            }

            else
            {
                X = -1;
            }

            Y = Math.Tan(angle) * X;
        }

        public static double GetAngle(Vector2D vec1, Vector2D vec2)
        {
            NormalizeVector(vec1);
            NormalizeVector(vec2);
            return GetAngleNorm(vec1, vec2);
        }

        /// <summary>
        /// Both vectors must already be unit length, and the result is in radians from 0 to Pi.
        /// </summary>
        public static double GetAngleNorm(Vector2D vec1, Vector2D vec2)
        {
            return Math.Acos((vec1.X * vec2.X) + (vec1.Y * vec2.Y));
        }

        public static void NormalizeVector(Vector2D vec)
        {
            // A zero vector also takes this branch and becomes (0, 1).
            if (vec.X == 0)
            {
                vec.Y = vec.Y < 0 ? -1 : 1;
                return;
            }

            else if (vec.Y == 0)
            {
                vec.X = vec.X < 0 ? -1 : 1;
                return;
            }

            // normX is always positive, so the sign checks restore the original quadrant. For
            // example, (-3, 4) gives a tan of -4/3, normX 0.6 and normY -0.8, which flip to (-0.6,
            // 0.8).
            double tan = vec.Y / vec.X;
            double normX = 1 / Math.Sqrt(Math.Pow(tan, 2) + 1);
            double normY = tan * normX;

            if (!SameSign(vec.X, normX))
            {
                normX *= -1;
            }
            if (!SameSign(vec.Y, normY))
            {
                normY *= -1;
            }

            vec.X = normX;
            vec.Y = normY;
        }

        public static double DegToRad(double degs)
        {
            return (degs * Pi) / 180;
        }
        public static double RadToDeg(double rads)
        {
            return (rads * 180) / Pi;
        }

        public static bool SameSign(double a, double b)
        {
            return Math.Sign(a) == Math.Sign(b);
        }
    }
}
