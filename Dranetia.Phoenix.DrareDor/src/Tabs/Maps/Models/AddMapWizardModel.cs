/*
 * Adds no members of its own, so it behaves exactly as WizardModel does.
 */
using System.Windows;


namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Models
{
    public class AddMapWizardModel : WizardModel
    {


    }
}
