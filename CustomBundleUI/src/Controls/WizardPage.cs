/*
 * Defines a wizard page's name contract and the page transition styles.
 */
using System.Windows.Controls;
using Prism.Mvvm;

namespace CustomBundleUI.Controls
{
	public interface IWizardPage
	{
		string PageName { get; }
	}

	public enum PageTransition
	{
		NoAnimation,
		Fade,
		Slide,
		FadeAndSlide
	}
}
