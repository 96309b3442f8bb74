namespace Dranetia.Phoenix.DrareDor.Utils
{
    using System.Collections.Generic;

    /// <summary>
    /// A copy generator
    /// </summary>
    public interface ICopyFileNameGenerator
    {
        /// <summary>
        /// Gets the next name for copy action on a name (file name).
        ///  
        /// </summary>
        /// <param name="hasExtension">Setting this to false indicates that the name is actually folder. Setting this to true forces
        /// postfixForFirstItem to be set to an empty string</param>
        string GetNextName(string name, int maxLength, List<string> existingNames, int startingNameIndex = 2, string postfixForFirstItem = " - Copy", bool hasExtension = true);
    }
}
