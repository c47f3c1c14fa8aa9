namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Type of a column written to a spreadsheet.
    /// </summary>
    public enum ColumnDataType
    {
        NumericType,
        DateTimeType,
        StringType,
        Double = NumericType,
        Date = DateTimeType,
        Text = StringType
    }
}
