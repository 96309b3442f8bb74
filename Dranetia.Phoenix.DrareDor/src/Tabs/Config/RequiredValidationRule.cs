using System.Globalization;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// Flags empty or whitespace-only text as missing when IsRequired is set.
    /// </summary>
    public class RequiredValidationRule : ValidationRule
    {
        /// <summary>
        /// To Mark field as required or Not 
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Property of Base Class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Check whether String is Empty or whitespace
            if (value is string validationString && IsRequired && string.IsNullOrWhiteSpace(validationString))
            {
                return new ValidationResult(false, "Required Field");
            }
            return ValidationResult.ValidResult;
        }
    }
}
