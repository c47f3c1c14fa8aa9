namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Serial number and duplicate number of one data record, used in data logs.
    /// </summary>
    public class RawSerialDetail
    {
        public long Serial { get; set; }
        public int Duplicate { get; set; }

        public RawSerialDetail(long serial)
        {
            Serial = serial;
        }

        public RawSerialDetail(long serial, int duplicate)
        {
            Serial = serial;
            Duplicate = duplicate;
        }

        public override string ToString()
        {
            return Duplicate > 0 ? Serial + "/" + Duplicate : Serial.ToString();
        }
    }
}
