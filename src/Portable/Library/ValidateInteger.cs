using System.Globalization;
using System.Windows.Controls;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// WPF binding rule: the text must be a whole number from Min to Max.
    /// </summary>
    public class ValidateInteger : ValidationRule
    {
        public int Min { get; set; } = 0;
        public int Max { get; set; } = int.MaxValue;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!int.TryParse(value as string, NumberStyles.Integer, cultureInfo, out int l))
                return new ValidationResult(false, AllTexts.ERR_Global_Digits);
            if (l < Min || l > Max)
                return new ValidationResult(false, AllTexts.ERR_Integer_Range + " " + Min + " - " + Max);
            return ValidationResult.ValidResult;
        }
    }
}
