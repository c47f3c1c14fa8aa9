namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The significance test settings as edited in text boxes; the typed values are read from the
    /// texts.
    /// </summary>
    public class FormatsSigDetails
    {
        public string StrSigLevelA { get; set; }
        public string StrSigLevelB { get; set; }
        public string StrSigLevelC { get; set; }
        public string StrSigTotalMarkerA { get; set; }
        public string StrSigTotalMarkerB { get; set; }
        public string StrSigMinPropBase { get; set; }
        public string StrSigMinMeanBase { get; set; }

        public double SigLevelA { get { return ToDouble(StrSigLevelA); } }
        public double SigLevelB { get { return ToDouble(StrSigLevelB); } }
        public double SigLevelC { get { return ToDouble(StrSigLevelC); } }
        /// <summary>
        /// The first character of the marker text; a blank when the text is empty.
        /// </summary>
        public char SigTotalMarkerA { get { return ToChar(StrSigTotalMarkerA); } }
        public char SigTotalMarkerB { get { return ToChar(StrSigTotalMarkerB); } }
        public long SigMinPropBase { get { return (long)ToDouble(StrSigMinPropBase); } }
        public long SigMinMeanBase { get { return (long)ToDouble(StrSigMinMeanBase); } }

        private static double ToDouble(string str)
        {
            double.TryParse(str, out double d);
            return d;
        }

        private static char ToChar(string str)
        {
            return string.IsNullOrEmpty(str) ? ' ' : str[0];
        }
    }
}
