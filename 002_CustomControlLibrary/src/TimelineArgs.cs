using System;

namespace CustomControlLibrary
{
    /// <summary>
    /// The position clicked on the timeline.
    /// </summary>
    public class TimelineArgs : EventArgs
    {
        public readonly TimeSpan newPosition;

        public TimelineArgs(TimeSpan newPosition)
        {
            this.newPosition = newPosition;
        }
    }
}
