using System;
using System.ComponentModel.DataAnnotations;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// One stream address of a generic device; it must be an absolute URI.
    /// </summary>
    public class UriModel : SeObservableObject
    {
        private string _uri;

        [CustomValidation(typeof(UriModel), nameof(ValidateUri))]
        public string Uri
        {
            get => _uri;
            set
            {
                Set(ref _uri, value);
                ValidateProperty(nameof(Uri), value);
            }
        }

        public static ValidationResult ValidateUri(string value)
        {
            return System.Uri.TryCreate(value, UriKind.Absolute, out _)
                ? ValidationResult.Success
                : new ValidationResult("The address must be a full URI, such as rtsp://host/stream.");
        }
    }
}
