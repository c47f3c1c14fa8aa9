/*
 * Declares a delegate with the usual sender and EventArgs event signature.
 */
using System;

namespace VeldaTro.Britenix.Portable.Library
{
    public delegate void EventHandlerInputResetFocus(object sender, EventArgs e);
}
