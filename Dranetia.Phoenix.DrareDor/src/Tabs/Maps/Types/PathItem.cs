using System.IO;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    /// <summary>
    /// Object containing information from the specified path string
    /// </summary>
    public class PathItem
    {
        /// <summary>
        /// The file path used
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// The name of the file specified by the path
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// The name of the file without the file extension
        /// </summary>
        public string FileNameNoExt { get; private set; }

        /// <summary>
        /// The file extension of the file specified by the path
        /// </summary>
        public string Extension { get; }

        /// <summary>
        /// Instantiates a new instance of a PathItem object. PathItem parses the specified path string for quicker access to 
        /// relevant information.
        /// </summary>
        /// <param name="path"></param>
        public PathItem(string path)
        {
            // All parts are derived once here, so they do not change if the path would change
            // later. A null path gives null parts, and a path with no extension gives an empty
            // Extension.
            Path = path;
            FileName = System.IO.Path.GetFileName(Path);
            FileNameNoExt = System.IO.Path.GetFileNameWithoutExtension(Path);
            Extension = System.IO.Path.GetExtension(Path);
        }

        /// <summary>
        /// Converts the path to a string that contains the file name and extension
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only the file name and extension are returned, so two paths in different folders can
            // show the same text.
            return FileName;
        }
    }
}
