/*
 * Holds a decimal clamped to a range; setting either bound pulls the other along if they cross,
 * then re-clamps the current value through Value.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The value behind WpfNumericUpDown (its nud): kept within MinValue..MaxValue (0..100 at the start).
    /// </summary>
    public class NumericUpDownValue
    {
        private decimal current;
        private decimal minValue;
        private decimal maxValue = 100;

        public int DecimalPlaces { get; set; }

        public decimal MinValue
        {
            get { return minValue; }
            set
            {
                minValue = value;
                // A minimum above the maximum lifts the maximum too, so the range never inverts:
                // minimum 150 with maximum 100 gives 150..150.
                if (maxValue < minValue)
                    maxValue = minValue;
                Value = current;
            }
        }

        public decimal MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                if (minValue > maxValue)
                    minValue = maxValue;
                Value = current;
            }
        }

        public decimal Value
        {
            get { return current; }
            // With 0..100, setting 120 stores 100 and setting -5 stores 0.
            set { current = value < minValue ? minValue : value > maxValue ? maxValue : value; }
        }
    }
}
