namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Kind of a row or column of a drilled table.
    /// </summary>
    public enum TableRimType
    {
        Regular,
        NormalRim,
        OverAndUnder,
        NetsAndContrasts
    }
}
