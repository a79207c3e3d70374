using System;

namespace CustomControlLibrary
{
    /// <summary>
    /// The new rating, in half stars (0-10).
    /// </summary>
    public class RatingEventArgs : EventArgs
    {
        public readonly short Rating;

        public RatingEventArgs(short rating)
        {
            Rating = rating;
        }
    }
}
