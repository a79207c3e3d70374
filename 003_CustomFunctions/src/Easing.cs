using System;

namespace CustomFunctions
{
    /// <summary>
    /// Easing curves: t is the current frame, b the start value, c the change and d the number of
    /// frames.
    /// </summary>
    public static class Easing
    {
        public static double easeNone(int t, double b, double c, int d)
        {
            return c * t / d + b;
        }

        public static double easeInOutCubic(int t, double b, double c, int d)
        {
            double x = t / (d / 2.0);
            if (x < 1) { return c / 2 * x * x * x + b; }
            x -= 2;
            return c / 2 * (x * x * x + 2) + b;
        }

        public static double easeInOutCirc(int t, double b, double c, int d)
        {
            double x = t / (d / 2.0);
            if (x < 1) { return -c / 2 * (Math.Sqrt(1 - x * x) - 1) + b; }
            x -= 2;
            return c / 2 * (Math.Sqrt(1 - x * x) + 1) + b;
        }
    }
}
