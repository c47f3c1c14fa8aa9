namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The dialler connection a CATI project uses: X until chosen, the native socket ("C T S N") or
    /// the invading one ("C T S I"); other names of one socket are aliases.
    /// </summary>
    public enum SocketCATI
    {
        X = 0,
        N = 1,
        Named = N,
        PDSSimplest = N,
        I = 2,
        Incoming = I,
        Invade = I,
        PDSInvader = I,
        DialHand,
        Predictor,
        Roy,
        Quoted,
        Use_from_sample_for_cq
    }
}
