using Dranetia.Phoenix.Common.Extensions;
using System.Linq;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using System.Text.RegularExpressions;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    /// <summary>
    /// Makes a name for a copy that none of the existing names already uses.
    /// </summary>
    public class CopyFileNameGenerator : ICopyFileNameGenerator
    {
        private const string TEMPLATE_INDEX_POSTFIX = " - Copy";
        private const string TEMPLATE_INDEX_PATTERN = " - Copy ({0})";
        /// <summary>
        /// \d matches a single digit, so only "Copy (0)" to "Copy (9)" count as an existing copy
        /// suffix; "Copy (42)" does not match.
        /// </summary>
        private const string TEMPLATE_INDEX_REG_PATTERN = @"\s-\s\bCopy\s\([\d]\)";
        private readonly IFileIO _fileIO;

        public CopyFileNameGenerator(IFileIO fileIO)
        {
            _fileIO = fileIO;
        }

        // The name generator generates a name in the following format
        // Name | Name - Copy | Name - Copy (2) | Name - Copy (3) | Name - Copy (42) | ...
        // If the maximum name length was passed - name would be cut, then "- Copy" postfix would be added
        // The name pattern is based on the pattern of Windows Explorer File Copy Naming.
        public string GetNextName(string name, int maxLength, List<string> existingNames, int startingNameIndex = 2, string postfixForFirstItem = TEMPLATE_INDEX_POSTFIX, bool hasExtension = true)
        {
            // Cut the initial name in case it is larger than available character count
            int toChar = name.Length > maxLength ? maxLength : name.Length;
            // With maxLength 5, "Camera" becomes "Camer". Only the base name is cut, so the copy
            // suffix can make the result longer than maxLength.
            // Braces are doubled so the name can pass through string.Format safely; they are
            // undone before returning.
            name = name.Substring(0, toChar).DoubleCurlyBrace();

            string nameWithPattern = string.Empty;

            Regex regex = new Regex(TEMPLATE_INDEX_REG_PATTERN);

            if (regex.IsMatch(name))
            {
                // A name that is already a numbered copy keeps its first suffix as the format
                // slot, and " - Copy" is added after it.
                nameWithPattern = regex.Replace(name, TEMPLATE_INDEX_PATTERN, 1);
                nameWithPattern += TEMPLATE_INDEX_POSTFIX;
            }
            else
            {
                nameWithPattern = string.Concat(name, TEMPLATE_INDEX_PATTERN);
            }

            int nameIndex = startingNameIndex;
            // Even in case of 1000 names starting with the pattern, 
            // we still append the index so we should not break the "while" loop,
            // We should distinguish between the cases:
            // 1 - We have a device with 'postfixForFirstItem' = " 1"
            // 2 - We have a device with 'postfixForFirstItem' = " - Copy"
            // try to find name with the next index
            while (existingNames.Select(n => n.DoubleCurlyBrace()).ToList()
                .Any(existingName => string.Equals(GetFileNameWithoutExtension(existingName, hasExtension), string.Format(nameWithPattern, nameIndex).DoubleCurlyBrace())))
            {
                nameIndex++;
            }

            // If we did not find any host name with pattern, but only the name was found,
            // we need also add some information that indicates that the name was copied and not created from the scratch
            if (((nameIndex == startingNameIndex) &&
                !existingNames.Any(existingName => (name + postfixForFirstItem)?.Equals(GetFileNameWithoutExtension(existingName.DoubleCurlyBrace(),hasExtension)) ?? false)))
            {
                name = name.RollbackDoublingCurlyBrace();
                return name + postfixForFirstItem;
            }
            else
            {
                return string.Format(nameWithPattern, nameIndex).RollbackDoublingCurlyBrace();
            }
        }

        private string GetFileNameWithoutExtension(string path, bool hasExtension = true)
        {
            string result;
            if (hasExtension)
            {
                //Illegal characters will throw an exception: http://answers.unity.com/answers/735119/view.html
                try
                {
                    // Paths with invalid characters throw ArgumentException here; null is returned
                    // instead, so such names never match in the comparisons.
                    result = _fileIO.GetFileNameWithoutExtension(path);
                }
                catch (System.ArgumentException argEx)
                {
                    // Do nothing, but log the (supressed) exception.  Caller expected to deal with problem.
                    Log.Debug(argEx.Message);
                    result = null;
                }
            }
            else
            {
                return path;
            }
            return result;
        }
    }
}
