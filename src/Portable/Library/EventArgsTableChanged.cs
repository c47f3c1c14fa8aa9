using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A table changed; TcChanged is null when the whole set of tables changed.
    /// </summary>
    public class EventArgsTableChanged : EventArgs
    {
        public TableClassic TcChanged { get; }

        public EventArgsTableChanged()
        {
        }

        public EventArgsTableChanged(TableClassic tcChanged)
        {
            TcChanged = tcChanged;
        }
    }
}
