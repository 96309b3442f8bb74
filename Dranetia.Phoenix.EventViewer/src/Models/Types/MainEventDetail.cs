/*
 * A plain name/value pair with no change notification. The parameterless constructor leaves both
 * values null for later assignment.
 */
namespace Dranetia.Phoenix.EventViewer.Models.Types
{
    public class MainEventDetail
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public MainEventDetail()
        {

        }

        public MainEventDetail(string name, string value)
        {
            Name = name;
            Value = value;
        }        
    }
}
