using System;
using System.Threading.Tasks;
using Unity;
using Unity.Extension;
using Unity.Lifetime;
using CommonServiceLocator;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.ExportPlayer.Services.WindowManager;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.ExportPlayer
{
	/// <summary>
	/// Bootstrapper for the export player.  This class should only be used and 
	/// inherited by classes contained withint the VxPlayer project.  This code 
	/// is setup to ensure all code references are contained within the project 
	/// avoiding cyclical references.
	/// </summary>
	internal class Bootstrapper
	{
		private readonly IUnityContainer _container;

		/// <summary>
		/// Constructor that takes another unity container.
		/// </summary>
		/// <param name="container">
		/// The unity container containing the VxPlayer service locators, events, 
		/// etc.
		/// </param>
		public Bootstrapper(IUnityContainer container)
		{
			this._container = container;
		}

		/// <summary>
		/// Sets the global service locator to one backed by the unity container.
		/// </summary>
		public void ConfigureServiceLocator()
		{
			// The lambda captures this one locator instance, so every ServiceLocator.Current call
			// returns the same object over the same container rather than a new wrapper.
			var unityLocator = new UnityServiceLocator(_container);
			var slProvider = new ServiceLocatorProvider(() => unityLocator);
			// Replaces the process-wide provider; call this before any code reads
			// ServiceLocator.Current, or that code will not see this container.
			ServiceLocator.SetLocatorProvider(slProvider);
		}

		/// <summary>
		/// Registers the video layer for the player: the local decoder only, with its export controller
		/// (NoEnhancedDecoderFactory), so the enhanced decoders of the shared monitor configuration stay with the client.
		/// </summary>
		public void RegisterVideoLayer()
		{
			new TucsonModule().RegisterTypes(_container);
			_container.RegisterType<IDecoderFactory, NoEnhancedDecoderFactory>(new ContainerControlledLifetimeManager());
		}

		/// <summary>
		/// Wrapper to the unity container used add extensions to the container.
		/// </summary>
		/// <typeparam name="T">Type of extension being added.</typeparam>
		/// <param name="extension">The extension being added.</param>
		public void AddExtension<T>(T extension) where T : UnityContainerExtension
		{
			// Extensions added after StartApplicationAsync affect only later resolutions, not
			// objects already built.
			_container.AddExtension(extension);
		}

		/// <summary>
		/// Starts the export player asynchronously.
		/// </summary>
		public Task StartApplicationAsync()
		{
			// The window manager must be registered in the container beforehand, or Resolve
			// throws.
			var manager = _container.Resolve<IGlobalWindowManager>();
			return manager.StartApplicationAsync();
		}
	}
}
