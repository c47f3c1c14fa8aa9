namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// What a data count covers.
    /// </summary>
    public enum DataCountType
    {
        CountDataResponses,
        VariablesOrQuestions
    }
}
