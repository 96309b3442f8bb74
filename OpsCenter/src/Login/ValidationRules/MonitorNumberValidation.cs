using System.Globalization;
using System.Windows.Controls;

using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Login.ValidationRules
{
	/// <summary>
	/// This class validates that the monitor number on the UI is unique
	/// </summary>
	public class MonitorNumberValidation : ValidationRule
	{
		/// <summary>
		/// Must be set before validation runs, or Validate throws on null.
		/// </summary>
		public IsUniqueChecker IsUniqueChecker { get; set; }

		/// <summary>
		/// This checks that the monitor number ui element is unique. This class uses a binding proxy
		/// in order to check that the monitor numbers are unique.
		/// </summary>
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			//First check the property on the duplicate check
			if (!IsUniqueChecker.IsUnique)
			{
				return new ValidationResult(false, PhoenixStrings.MonitorNumberCustomValidationError);
			}

			return new ValidationResult(true, null);
		}
	}
}
