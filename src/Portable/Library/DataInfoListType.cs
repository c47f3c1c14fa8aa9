namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Kind of values collected in a data information list.
    /// </summary>
    public enum DataInfoListType
    {
        None,
        CategoryListIndices,
        CategoryListLongs,
        EdfriData,
        ResponseNumbers,
        Integers,
        Doubles,
        Strings,
        DateTimes,
        NumericValue,
        StringValue,
        DateValue,
        LongValues,
        DoubleValues,
        StrValues,
        DtValues
    }
}
