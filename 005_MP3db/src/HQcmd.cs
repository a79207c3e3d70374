/*
 * Holds one queued command: an element name with an optional attribute name and value, plus flags
 * and timestamps for when it was sent and answered. Each instance takes its ID from a static
 * counter shared by all instances, so IDs rise in construction order starting at 0.
 */
using System;

namespace MP3db
{
    public class HQcmd
    {
        public HQcmd(string el, string attr, string val)
        {
            ElementName = el;
            AttributeName = attr;
            AttributeValue = val;
            ID = c++;
            TimeQueued = DateTime.Now;
            TimeSent = null;
            TimeResponded = null;
        }

        /// <summary>
        /// Element-only form; AttributeName and AttributeValue stay null.
        /// </summary>
        public HQcmd(string el)
        {
            ElementName = el;
            ID = c++;
            TimeQueued = DateTime.Now;
            TimeSent = null;
            TimeResponded = null;
        }

        public string ElementName { get; set; }
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
        public bool ResponseReceived { get; set; }
        public bool Sent { get; set; }
        public int ID { get; set; }
        public DateTime? TimeQueued { get; set; }
        public DateTime? TimeSent { get; set; }
        public DateTime? TimeResponded { get; set; }

        private static int c = 0;
    }
}
