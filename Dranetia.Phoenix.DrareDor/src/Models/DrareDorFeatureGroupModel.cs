using Dranetia.Phoenix.DrareDor.Resources;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>The model for the Dranetia Tools Tab to manage license group.</summary>
    internal class DrareDorFeatureGroupModel : DrareDorFeatureModel
    {
        /// <summary>Gets the number of available license</summary>
        public string Available => Count == 0 ? DrareDorStrings.LicenseCountLabel : (Count - Used).ToString();
    }
}
