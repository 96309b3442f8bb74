/*
 * Validation attribute that accepts empty input or a non-negative whole number.
 */
using Dranetia.Phoenix.Common.Extensions;
using System.ComponentModel.DataAnnotations;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// Data Annotations ValidationAttribute to validate a non-negative integer number input.
    /// </summary>
    public class NumberInputValidator : ValidationAttribute
    {
        /// <summary>
        /// Returning null means success. Example: null, "", "0" and "42" pass, "-1" fails the sign
        /// check, and "4.5" or "abc" fail parsing; any value type is checked through its ToString
        /// text.
        /// </summary>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null || value.ToString().IsNullOrEmpty())
            {
                return null;
            }
            int number;
            if (int.TryParse(value.ToString(), out number))
            {
                if (number >= 0)
                {
                    return null;
                }
                return new ValidationResult("Must be a positive integer.");
            }
            return new ValidationResult("Not a valid number.");
        }
    }
}
