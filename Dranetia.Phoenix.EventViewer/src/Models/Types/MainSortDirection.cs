/*
 * Names a sort direction. The string constructor keeps only an exact, case-sensitive match of
 * Ascending or Descending and stores "Unknown" for any other value, null included.
 */
namespace Dranetia.Phoenix.EventViewer.Models.Types
{
    public class MainSortDirection
    {
        public const string SORT_ASCENDING = "Ascending";
        public const string SORT_DESCENDING = "Descending";

        public string Name { get; set; }

        public MainSortDirection()
        {

        }

        public MainSortDirection(string name)
        {
            if (SORT_ASCENDING.Equals(name) || SORT_DESCENDING.Equals(name))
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
