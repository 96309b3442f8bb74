using System.Collections.Generic;

namespace CustomBundleUI.Core
{
    /// <summary>
    /// The bundle as the engine detected it: the related bundles already on the machine.
    /// </summary>
    public class Bundle
    {
        public Bundle()
        {
            RelatedBundles = new List<RelatedBundle>();
        }

        public List<RelatedBundle> RelatedBundles { get; private set; }
    }
}
