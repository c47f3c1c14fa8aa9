namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How data locations are given to entries and kept when the project changes. The three modes
    /// of the project settings are stored in the "C U" line of the project file: automatic (no
    /// marker), manual ('L') and frozen ('D L'); other names of one mode are aliases.
    /// </summary>
    public enum DataLocationTreatments
    {
        None = 0,
        Automatic = None,
        Asked = None,
        EmbeddedAuto = None,
        Sort = 1,
        Manual = Sort,
        Changable = Sort,
        EmbeddedUser = Sort,
        Multiple = 2,
        Frozen = Multiple,
        Fixed = Multiple,
        FixedAuto = Multiple,
        Absolute,
        Undone,
        Remove,
        ForceDataChange,
        MaintainRecordLength,
        MakeRoomAfterLocations,
        Overlap,
        Warn,
        EqualOrigin,
        CATI,
        Continuous,
        ColumnarByNumber,
        QuestionGroupAndSubQuestion,
        UseFirstDigit
    }
}
