using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Dranetia.Phoenix.Common.Validation
{
    /// <summary>An e-mail address such as name@example.com; empty passes (Required checks that).</summary>
    public class EmailAddressValidation : ValidationAttribute
    {
        private static readonly Regex Pattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.Compiled);

        public EmailAddressValidation()
            : base("Enter a valid e-mail address.")
        {
        }

        public override bool IsValid(object value) => string.IsNullOrEmpty(value as string) || Pattern.IsMatch((string)value);
    }

    /// <summary>A phone number: an optional +, then 7 to 15 digits with spaces, dashes, dots or brackets between.</summary>
    public class PhoneNumberValidation : ValidationAttribute
    {
        private static readonly Regex Allowed = new Regex(@"^\+?[0-9 ()\-.]+$", RegexOptions.Compiled);

        public PhoneNumberValidation()
            : base("Enter a valid phone number.")
        {
        }

        public override bool IsValid(object value)
        {
            string text = value as string;
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }
            int digits = text.Count(char.IsDigit);
            return Allowed.IsMatch(text) && digits >= 7 && digits <= 15;
        }
    }

    /// <summary>A server address: an IPv4 or IPv6 address or a host name.</summary>
    public class ServerAddressFormat : ValidationAttribute
    {
        private static readonly Regex HostName = new Regex(@"^(?=.{1,253}$)([A-Za-z0-9]([A-Za-z0-9\-]{0,61}[A-Za-z0-9])?)(\.[A-Za-z0-9]([A-Za-z0-9\-]{0,61}[A-Za-z0-9])?)*\.?$", RegexOptions.Compiled);

        public ServerAddressFormat()
            : base("Enter a valid IP address or host name.")
        {
        }

        public override bool IsValid(object value)
        {
            string text = (value as string)?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            if (IPAddress.TryParse(text.Trim('[', ']'), out IPAddress address))
            {
                return address.AddressFamily == AddressFamily.InterNetworkV6 || text.Count(c => c == '.') == 3;
            }
            return HostName.IsMatch(text) && !text.All(c => char.IsDigit(c) || c == '.');
        }
    }

    /// <summary>A TCP port: a whole number from 1 to 65535.</summary>
    public class PortValidation : ValidationAttribute
    {
        public PortValidation()
            : base("Enter a port from 1 to 65535.")
        {
        }

        public override bool IsValid(object value)
        {
            if (value == null)
            {
                return false;
            }
            return int.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), out int port) && port >= 1 && port <= 65535;
        }
    }

    /// <summary>A file name without characters that Windows forbids in one.</summary>
    public class FileNameValidationAttribute : ValidationAttribute
    {
        public FileNameValidationAttribute()
            : base("The name holds characters that a file name cannot hold.")
        {
        }

        public override bool IsValid(object value)
        {
            string text = value as string;
            return !string.IsNullOrWhiteSpace(text) && text.IndexOfAny(Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray()) < 0;
        }
    }

    /// <summary>Checks the value only while another property of the same object has a given value.</summary>
    public abstract class ConditionalValidationAttribute : ValidationAttribute
    {
        protected ConditionalValidationAttribute(string otherProperty, object otherValue, string errorMessage)
            : base(errorMessage)
        {
            OtherProperty = otherProperty;
            OtherValue = otherValue;
        }

        public string OtherProperty { get; }

        public object OtherValue { get; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            PropertyInfo property = validationContext.ObjectType.GetProperty(OtherProperty);
            object other = property?.GetValue(validationContext.ObjectInstance, null);
            if (!Equals(other, OtherValue) || IsValidWhenRequired(value))
            {
                return ValidationResult.Success;
            }
            string[] members = validationContext.MemberName == null ? null : new[] { validationContext.MemberName };
            return new ValidationResult(FormatErrorMessage(validationContext.DisplayName), members);
        }

        protected abstract bool IsValidWhenRequired(object value);
    }

    /// <summary>Requires a value while another property has the given value.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredIfAttribute : ConditionalValidationAttribute
    {
        public RequiredIfAttribute(string otherProperty, object otherValue)
            : base(otherProperty, otherValue, "This field is required.")
        {
        }

        protected override bool IsValidWhenRequired(object value) => value != null && !(value is string text && string.IsNullOrWhiteSpace(text));
    }

    /// <summary>Requires an IP address while another property has the given value.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IpAddressFormatIfAttribute : ConditionalValidationAttribute
    {
        public IpAddressFormatIfAttribute(string otherProperty, object otherValue)
            : base(otherProperty, otherValue, "Enter a valid IP address.")
        {
        }

        protected override bool IsValidWhenRequired(object value) => value is string text && IPAddress.TryParse(text.Trim(), out _);
    }
}
