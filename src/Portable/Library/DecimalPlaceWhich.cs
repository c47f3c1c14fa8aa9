namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// For one table, the position in each DecimalPlaceSettings list of the decimals it uses.
    /// </summary>
    public class DecimalPlaceWhich
    {
        public int UnweightedFiguresDP { get; set; }
        public int WeightedFiguresDP { get; set; }
        public int PercentagesDP { get; set; }
        public int MeansDP { get; set; }
        public int StandardDeviationDP { get; set; }
    }
}
