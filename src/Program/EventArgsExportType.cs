using System;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// holds the export details
    /// </summary>
    
    public class EventArgsExportType : EventArgs
    {
        /// <summary>
        /// Carries the dialog's export state, including the owning form, to whoever handles the
        /// event.
        /// </summary>
        public ExportTypeInfo eti;

        public EventArgsExportType(ExportTypeInfo eti)
        {
            this.eti = eti;
        }
    }
}
