using System;

namespace Async
{
    /// <summary>
    /// How far a long job has got (percent) and what it is doing.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public int Percent;
        public string Message;
        public ProgressEventArgs(int percent, string message)
        {
            Percent = percent;
            Message = message;
        }
    }
}
