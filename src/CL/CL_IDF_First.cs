/*
 * Holds the fields of another fixed-layout file header, sized by the byte counts in the trailing
 * comments, and only stores values.
 */
namespace VeldaTro.Britenix.CL
{
    public class CL_IDF_First
    {
        public byte[] bBegin;             //  40

        public byte[] DummyA;             //  40

        public byte[] bVersionCreate;     //  10
        public byte[] bVersionUpdate;     //  10
        public short i2Usable;            //  2
        public short i2Variables;         //  2

        public short i2OldSizeRecord;     //  2
        public short i2FileVersion;       //  2

        public int i4SizeFile;           //  4       
        public int i4Records;            //  4

        public int i4MinShow;            //  4
        public int i4SizeRecord;         //  4

        public byte[] DummyB;             //  76

        /// <summary>
        /// Nothing is allocated here, so every byte array starts as null.
        /// </summary>
        public CL_IDF_First ()
        {
        }
    }
}
