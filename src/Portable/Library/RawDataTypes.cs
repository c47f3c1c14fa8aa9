namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Layouts of raw (card image) data files. Names from different parts of the program for one
    /// layout share a value: character .asc, character Unicode .uni, binary .cba (fixed),
    /// binary .cbe (a column count before each record), binary .cbi.
    /// </summary>
    public enum RawDataTypes
    {
        LineAscii,
        DAT = LineAscii,
        CharacterASC = LineAscii,
        VeldaTro_Character = LineAscii,
        LineEbcdic,
        CAP = LineEbcdic,
        CharacterUNI = LineEbcdic,
        VeldaTro_Unicode = LineEbcdic,
        LineQpsBinary,
        CBA = LineQpsBinary,
        VeldaTro_CBA = LineQpsBinary,
        BinaryNMR = LineQpsBinary,
        LineMrdBinary,
        CBE = LineMrdBinary,
        QuantumCBE = LineMrdBinary,
        BinaryQuantum = LineMrdBinary,
        LineIbm,
        CSII = LineIbm,
        IBM_CBI = LineIbm,
        BinaryIBM = LineIbm
    }
}
