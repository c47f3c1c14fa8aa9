/*
 * Plain data records with public fields and no behaviour of their own: a header with many address,
 * size and count fields, and a per-variable record. Field prefixes match their widths, i4 for int
 * and i2 for short, and byte[] fields hold raw text. Nothing here reads or fills them, so callers
 * set every field.
 */
namespace VeldaTro.Britenix.CL
{
    public class CL_ICF_StageHeader
    {
        public byte[] szType;
        public byte[] szVersion;
        public int i4AddCode;
        public int i4AddVarDirUse;
        public int i4AddTabDir;
        public int i4AddEndStage;
        public int i4AddTabBeg;
        public int i4AddTabEnd;
        public int i4AddCardList;
        public int i4AddVarDirOut;
        public int i4SizeCode;
        public int i4SizeRecUse;
        public int i4SizeList;
        public int i4SizeITR;
        public int i4SizeRecOut;
        public int i4SizeBuffer;
        public int i4SizeBase;
        public int i4SizeArray;
        public int i4SizeRAMTables;
        public int i4SizeRecIn;
        public int i4SizeRAMCode;
        public int[] i4Dummy;
        public short i2ErrLev;
        public short i2NumVarUse;
        public short i2NumTabUse;
        public short i2IfUsedTLT;
        public short i2NumTabIn;
        public short i2SizeCardList;
        public short i2NumVarOut;
        public short i2MaxWriteMark;
        public short i2MinWriteBack;
        public short i2IfPreserveTemp;
        public short i2DataType;
        public short i2NumSer;
        public short i2NumCard;
        public short[] i2SerialCol;
        public short[] i2CardCol;

        public short i2NumVarIn;
        public short[] i2Dummy;

        /// <summary>
        /// Allocates only the fixed-length arrays: two ints, 26 and 2 shorts for the column arrays,
        /// and four shorts. szType and szVersion stay null, and every number starts at 0.
        /// </summary>
        public CL_ICF_StageHeader()
        {
            i4Dummy = new int[2];
            i2SerialCol = new short[26];
            i2CardCol= new short[2];
            i2Dummy = new short[4];
        }
    }

    /// <summary>
    /// Has no constructor, so szName and strName start null. The raw bytes and the string name are
    /// separate fields, and nothing here keeps them in step.
    /// </summary>
    public class CL_ICF_Variable
    {
        public int i4AddName;
        public int i4AddCSVHead;
        public byte[] szName;
        public int i4AddV;
        public int i4AddH;
        public int i4AddVT;
        public int i4AddHT;
        public int i4AddBT;
        public int i4AddFT;
        public int i4AddFL;
        public int i4WordAdd;
        public short i2Type;
        public short i2Length;
        public short i2BitAdd;
        public short i2BitSize;
        public short i2Level;
        public short i2WhichIDF;
        public short i2Referred;
        public short i2Dummy1;

        public string strName;
    }
}
