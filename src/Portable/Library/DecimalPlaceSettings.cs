using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The numbers of decimals in use per kind of figure. Slot 0 is the default; the others are
    /// added as tables ask for them, and each gets its own spreadsheet number format.
    /// </summary>
    public class DecimalPlaceSettings
    {
        public List<int> UnweightedFiguresDP { get; set; }
        public List<int> WeightedFiguresDP { get; set; }
        public List<int> PercentagesDP { get; set; }
        public List<int> MeansDP { get; set; }
        public List<int> StandardDeviationDP { get; set; }

        public DecimalPlaceSettings()
        {
            UnweightedFiguresDP = new List<int> { 0 };
            WeightedFiguresDP = new List<int> { 0 };
            PercentagesDP = new List<int> { 0 };
            MeansDP = new List<int> { 2 };
            StandardDeviationDP = new List<int> { 2 };
        }

        public DecimalPlaceSettings Clone()
        {
            return new DecimalPlaceSettings
            {
                UnweightedFiguresDP = new List<int>(UnweightedFiguresDP),
                WeightedFiguresDP = new List<int>(WeightedFiguresDP),
                PercentagesDP = new List<int>(PercentagesDP),
                MeansDP = new List<int>(MeansDP),
                StandardDeviationDP = new List<int>(StandardDeviationDP)
            };
        }
    }
}
