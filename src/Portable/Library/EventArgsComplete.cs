using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Event data sent when an entry's input is completed.
    /// </summary>
    public class EventArgsComplete : EventArgs
    {
        public bool Answered { get; set; }
        public bool MoveOn { get; set; }

        public EventArgsComplete(bool answered, bool moveOn)
        {
            Answered = answered;
            MoveOn = moveOn;
        }
    }
}
