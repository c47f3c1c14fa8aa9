namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Message numbers for actions that need an open project (see ValidValueMessages).
    /// </summary>
    public enum far
    {
        LXMESSAGE_PleaseConnect = 70,
        LXMESSAGE_71 = 71,
        LXMESSAGE_72 = 72
    }
}
