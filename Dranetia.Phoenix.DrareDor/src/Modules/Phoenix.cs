/*
 * Unity module that registers the application-wide services. Registrations with
 * ContainerControlledLifetimeManager give one shared instance per container. Those without a
 * lifetime manager give a new instance on each resolve. The dispatcher and the messenger are
 * registered as ready-made instances. The default IVersionInformationProvider reads a version from
 * a registry key and value name. It is given a second, named provider that supplies the program
 * file's own version. Because resolution is lazy, the order of these registrations doesn't matter
 * to how the version providers are wired.
 */
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.NamedPipes;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Windows.Registry;
using Dranetia.Phoenix.Maps;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Transport;
using System.Windows;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Dranetia.Phoenix.DrareDor.Modules
{
    class Phoenix : IModule
    {
        public void RegisterTypes(IUnityContainer container)
        {
            // Captures Application.Current.Dispatcher when the module is registered, so
            // registration must happen after the Application exists.
            container.RegisterInstance<IDispatcher>(new ApplicationDispatcher(Application.Current.Dispatcher));
            container.RegisterType<ICommonGlobalWindowManager, CommonGlobalWindowManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRegistryUtils, Common.Windows.Registry.RegistryUtils>(new ContainerControlledLifetimeManager());
            // The named ResolvedParameter points at the "AssemblyVersion" registration below, not
            // at this default one, so building the provider doesn't resolve itself.
            container.RegisterType<IVersionInformationProvider, VersionInformationProvider>(new ContainerControlledLifetimeManager(),
                                                                                            new InjectionConstructor(
                                                                                                new ResolvedParameter<IRegistryUtils>(),
                                                                                                new ResolvedParameter<IVersionInformationProvider>("AssemblyVersion"),
                                                                                                "SOFTWARE\\Dranetia\\VxToolbox",
                                                                                                "CurrentVersion"));
            // The version of the program's own file, for when the installer wrote none.
            container.RegisterType<IVersionInformationProvider, DrareDorVersionInformationProvider>("AssemblyVersion", new ContainerControlledLifetimeManager());
            container.RegisterType<IUserPreferencesProvider, DefaultUserPreferencesProvider>(new ContainerControlledLifetimeManager());
            // No lifetime manager, so every resolve creates a new SchedulerFactory.
            container.RegisterType<ISchedulerFactory, SchedulerFactory>();
            container.RegisterType<IFileSerializer, FileSerializer>();
            container.RegisterType<INamedPipesClientManager, NamedPipesClientManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISecurityManager, SecurityManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFileIO, FileIO>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICopyFileNameGenerator, CopyFileNameGenerator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IHelpFileLocations, HelpFileLocations>();
            container.RegisterType<IHelpHelper, HelpHelper>();
            container.RegisterType<LogToSupportHelper, LogToSupportHelper>();
            container.RegisterType<ISerRepository, SerRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMediaPlayer, MediaPlayerWrapper>();
            // One shared instance, so every view that resolves it sees the same popup state.
            container.RegisterType<JumpToPopupViewModel, JumpToPopupViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMapControllerFactory, MapControllerFactory>(new ContainerControlledLifetimeManager());
            // Messenger.Default is a static shared instance, so code that injects IMessenger and
            // code that uses Messenger.Default talk over the same channel.
            container.RegisterInstance<GalaSoft.MvvmLight.Messaging.IMessenger>(GalaSoft.MvvmLight.Messaging.Messenger.Default);
        }
    }
}
