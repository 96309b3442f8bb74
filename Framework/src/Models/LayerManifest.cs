/*
 * Plain record deserialized from a layer's manifest file, naming which assembly and class to load.
 */
namespace Framework.Models
{
    internal class LayerManifest
    {
        /// <summary>
        /// Shared sentinel that Validator returns for a failed manifest; Loader rejects it by
        /// reference comparison, because Equals is not overridden here.
        /// </summary>
        public static readonly LayerManifest InvalidManifest = new LayerManifest()
        {
            Id = "Invalid",
            Name = "Invalid",
            Version = "Invalid",
            AssemblyPath = "Invalid",
            ClassName = "Invalid",
            Key = "Invalid"
        };

        public string Id { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }

        public string AssemblyPath { get; set; }

        public string ClassName { get; set; }

        public string Key { get; set; }
    }
}
