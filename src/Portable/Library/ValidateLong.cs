using System.Globalization;
using System.Windows.Controls;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// WPF binding rule: the text must be a whole number from Min to Max.
    /// </summary>
    public class ValidateLong : ValidationRule
    {
        public long Min { get; set; } = 0;
        public long Max { get; set; } = long.MaxValue;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!long.TryParse(value as string, NumberStyles.Integer, cultureInfo, out long l))
                return new ValidationResult(false, AllTexts.ERR_Global_Digits);
            if (l < Min || l > Max)
                return new ValidationResult(false, AllTexts.ERR_Integer_Range + " " + Min + " - " + Max);
            return ValidationResult.ValidResult;
        }
    }
}
