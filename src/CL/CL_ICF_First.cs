/*
 * Holds the fields of a fixed-layout file header, with each trailing comment giving that field's
 * size in bytes. The class only stores values and has no reading or writing logic of its own.
 */
namespace VeldaTro.Britenix.CL
{
    public class CL_ICF_First
    {
        public byte[] bBegin;             //  8
        public byte[] bType;              //  8       ICF
        public byte[] bVersion;           //  8

        public byte[] bBlockSize;         //  8

        public byte[] DummyA;             //  64

        public byte[] bModified;          //  8
        public byte[] DummyB;             //  8

        public byte[] bCreated;           //  8
        public byte[] DummyC;             //  8

        public byte[] DummyD;             //  16

        public byte[] bHeader;            //  80
        public byte[] DummyE;             //  32

        public short i2ErrLev;            //  2
        public short i2Unitext;           //  2  text stored as Unicode (0 = Ansi)

        public int i4SizeFile;           //  4      
        public int i4MinShow;            //  4

        public int i4AddTabDir;          //  4

        public short i2Tables;            //  2
        public short i2TablesInput;       //  2
        public short i2FileVersion;       //  2
        public short i2Stages;            //  2

        public int[] i4AddStages;        //  1600

        public int[] i4Dummy;            //         40

        public int i4AddVarNamesD;       // Variable Names buffer  4 
        public int i4SizeVarNamesD;      // Variable Names buffer  4 

        /// <summary>
        /// Only the two int arrays are allocated here. Every byte array stays null until a caller
        /// assigns one, so nothing checks its length against the listed size.
        /// </summary>
        public CL_ICF_First ()
        {

            // 400 four-byte entries make up the 1600 bytes listed for this field.
            i4AddStages = new int [400];
            i4Dummy     = new int [40];
        }
    }
}
