/*
 * Holds a related bundle's product code, provider key and display name.
 */
namespace CustomBundleUI.Core
{
    public class RelatedBundle
    {
        public string ProductCode { get; set; }
        public string ProviderKey { get; set; }
        public string DisplayName { get; set; }
    }
}
