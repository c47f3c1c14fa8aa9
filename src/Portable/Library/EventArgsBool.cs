/*
 * Carries a single settable boolean along with an event.
 */
using System;

namespace VeldaTro.Britenix.Portable.Library
{
    public class EventArgsBool : EventArgs
    {
        public EventArgsBool(bool EventBoolNew)
        {
            EventBool = EventBoolNew;
        }
        public Boolean EventBool { get; set; }
    }
}
