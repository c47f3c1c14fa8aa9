using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Event data carrying one text, such as the answer entered or an error to show.
    /// </summary>
    public class EventArgsString : EventArgs
    {
        public string Text { get; set; }

        public EventArgsString(string text)
        {
            Text = text;
        }
    }
}
