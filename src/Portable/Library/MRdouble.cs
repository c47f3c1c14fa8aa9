namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A double value as held in data (GeneralTypes.MRdouble marks "no value").
    /// </summary>
    public class MRdouble
    {
        public double Value { get; set; }

        public MRdouble()
        {
        }

        public MRdouble(double value)
        {
            Value = value;
        }

        public bool IsMissing => Value == GeneralTypes.MRdouble;

        public override string ToString()
        {
            return IsMissing ? "" : Value.ToString();
        }
    }
}
