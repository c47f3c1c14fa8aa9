/*
 * Holds the settings for writing a data table as plain settable properties: an output scope, a
 * list of column indices, a default column width, header index bounds, an indent and a
 * string-to-number flag.
 */
using System.Collections.Generic;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    public class DataTableOptions
    {
        public DataTableOutputScope Dtos { get; set; }
        public List<int> ColumnsOut { get; set; }
        public double DefaultColumnWidth { get; set; }
        public int IndexHeaderLeft { get; set; }
        public int IndexHeaderRight { get; set; } 
        public int IndentValue { get; set; }
        public bool StringsToNumbers { get; set; }    
    }
}
