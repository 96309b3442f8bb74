/*
 * Names a sort order. The string constructor keeps Time, Severity or Needs Attention only on an
 * exact, case-sensitive match and stores "Unknown" otherwise. The public Name setter skips that
 * check.
 */
namespace Dranetia.Phoenix.EventViewer.Models.Types
{
    public class MainSortType
    {
        public const string SORT_BY_TIME = "Time";
        public const string SORT_BY_SEVERITY = "Severity";
        public const string SORT_BY_NEEDS_ATTENTION = "Needs Attention";

        public string Name { get; set; }

        public MainSortType()
        {

        }

        public MainSortType(string name)
        {
            if (SORT_BY_TIME.Equals(name) ||
                SORT_BY_SEVERITY.Equals(name) ||
                SORT_BY_NEEDS_ATTENTION.Equals(name))
            {
                Name = name;
            }
            else
            {
                Name = "Unknown";
            }
        }        
    }
}
