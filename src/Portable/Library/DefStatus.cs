namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// State of a test or arithmetic definition after building and checking.
    /// </summary>
    public enum DefStatus
    {
        None,
        DefUnTried,
        SyntaxChecked,
        Checked,
        Overlay,
        AtRisk,
        IsCustomCode,
        DefError,
        // one state, "built and checked", under the names the callers use
        DEFBLD = Checked,
        Tested = Checked,
        DefOK = Checked,
        Correct = Checked,
        Complete = Checked,
        Full = Checked,
        PureValid = Checked,
        IsConsistent = Checked,
        Aok = Checked,
        NORMAL = Checked
    }
}
