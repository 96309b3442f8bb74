using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Wraps a data source so it can be listed as a notification target.
    /// </summary>
    public class DataSourceTargetModel : Phoenix.Common.ViewModel.SeObservableObject
    {
        private const int MAX_WIDTH = 27;

        public DataSourceTargetModel(ISerDataSource serDataSource)
        {
            SerDataSource = serDataSource;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                // A numbered source becomes, for example, "Lobby / 4". A source with no number
                // keeps its plain name.
                string suffix = this.SerDataSource.Number.HasValue ? string.Format(" / {0}", this.SerDataSource.Number) : string.Empty;

                if (!string.IsNullOrEmpty(suffix))
                {
                    return this.SerDataSource.Name + suffix;
                }

                return this.SerDataSource.Name;
            }
        }

        /// <summary>
        /// Gets the name with its number suffix, trimmed in the middle when too long.
        /// </summary>
        public string NameWithSuffix
        {
            get
            {
                string suffix = this.SerDataSource.Number.HasValue ? string.Format(" / {0}", this.SerDataSource.Number) : string.Empty;

                if (!string.IsNullOrEmpty(suffix))
                {
                    return this.CenterTrimText(this.SerDataSource.Name + suffix);
                }

                // A name with no number is returned as it is and is never trimmed.
                return this.SerDataSource.Name;
            }
        }

        /// <summary>
        /// Gets the source that a situation action targets.
        /// </summary>
        public ISerDataSource SerDataSource { get; private set; }

        /// <summary>
        /// Trims in the middle of a string, replacing truncated characters with a '...'
        /// </summary>
        /// <param name="untrimmedText"> The text to trim </param>
        /// <returns> A trimmed version of the string with '...'. </returns>
        private string CenterTrimText(string untrimmedText)
        {
            // Text shorter than 27 characters is returned unchanged. Text of exactly 27 skips the
            // loop and is also returned unchanged.
            if (untrimmedText.Length < MAX_WIDTH)
            {
                return untrimmedText;
            }

            string modifiedText = untrimmedText;

            // Each pass removes one middle character and builds the result again with "..." at the
            // middle. A 28-character name loses one character and becomes 27 characters plus
            // "...", so 30 characters in all.
            while (untrimmedText.Length > MAX_WIDTH)
            {
                int n = untrimmedText.Length / 2;

                if (n <= 0)
                {
                    break;
                }

                // Remove the middle character
                untrimmedText = untrimmedText.Remove(n, 1);

                // Insert '...' at the middle
                modifiedText = untrimmedText.Insert(n, "...");
            }

            return modifiedText;
        }

        /// <summary>
        /// Returns the string representation of this object.
        /// </summary>
        public override string ToString()
        {
            return this.NameWithSuffix;
        }
    }
}
