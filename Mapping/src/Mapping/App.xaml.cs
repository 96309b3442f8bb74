/*
 * Catches any exception that escapes the UI dispatcher, logs it, and then shuts the whole
 * application down.
 */
using System;
using System.Windows;

namespace Mapping
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs args)
		{
			Util.Logger.Log("Unhandled Exception. App will Shutdown.", args.Exception);
			Application.Current.Shutdown();
		}
	}
}
