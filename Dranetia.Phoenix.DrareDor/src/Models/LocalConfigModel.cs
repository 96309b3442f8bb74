/*
 * An observable object with no members of its own beyond an empty constructor.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class LocalConfigModel : SeObservableObject
    {
        public LocalConfigModel()
        {
        }
    }
}
