/*
 * Loads a plugin layer into a dedicated AppDomain. It derives the domain's probe paths and
 * optional config file from the manifest's assembly path and creates the domain. It then
 * instantiates AppDomainBootstrapper inside the domain and has it load the assembly and construct
 * the named class. The result comes back as a LoadedLayer that unloads the domain on Close. Any
 * failure unloads the domain and rethrows.
 */
using Framework.Models;
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Common.IO;
using VxMap.API;
using VxMap.API.Layers;
using VxMap.API.Util;

namespace Framework.Services
{
    internal class Loader
    {
        private readonly IFileIO _fileIO;
      
        internal Loader(IFileIO fileIO)
        {
            _fileIO = fileIO;
        }

        internal Task<IGeoLayer> LoadGeoLayer(LayerManifest manifest, IMap map)
        {
            // Reference comparison against the sentinel that Validator substitutes for a failed
            // manifest.
            if (manifest.Equals(LayerManifest.InvalidManifest))
            {
                throw new InvalidOperationException("Cannot load an invalid manifest.");
            }
            var fileName = _fileIO.GetFileNameWithoutExtension(manifest.AssemblyPath);
            var appBase = _fileIO.GetDirectoryName(manifest.AssemblyPath);
            var configFile = GetConfigFile(manifest.AssemblyPath);

            var appDomain = CreateAppDomain(appBase, fileName, configFile);
            try
            {
                // The bootstrapper call executes inside the new domain, and map reaches the plugin
                // across the domain boundary.
                return Task.FromResult((IGeoLayer) new LoadedLayer(CreateInstanceFrom<AppDomainBootstrapper>(appDomain).LoadGeoLayer(manifest.AssemblyPath, manifest.ClassName, map), appDomain));
            }
            catch (Exception e)
            {
                // Unloaded here so a failed load does not leave the domain alive.
                AppDomain.Unload(appDomain);
                throw e;
            }
        }

        private string GetConfigFile(string assemblyPath)
        {
            // For C:\Layers\Roads.dll the candidate is C:\Layers\Roads.dll.config; if that file is
            // absent the domain gets no configuration file.
            var configFile = assemblyPath + ".config";
            if (!File.Exists(configFile))
            {
                return null;
            }
            return configFile;
        }

        private T CreateInstanceFrom<T>(AppDomain appDomain)
        {
            // Loads this framework's own assembly into the target domain and returns a proxy to
            // the bootstrapper created there.
            return (T) appDomain.CreateInstanceFromAndUnwrap(typeof(T).Assembly.Location, typeof(T).FullName);
        }

        private AppDomain CreateAppDomain(string appBase, string fileName, string config)
        {
            Console.WriteLine($"{appBase} {Environment.CurrentDirectory}.");

            // Assemblies are probed in the plugin's folder and then in the host's current
            // directory. ApplicationBase is only the root of the plugin path, and a non-null
            // PrivateBinPathProbe keeps probing away from that root.
            var appDomainSetup = new AppDomainSetup
            {
                PrivateBinPath = $"{appBase};{Environment.CurrentDirectory}",
                ApplicationBase = _fileIO.GetPathRoot(appBase),
                PrivateBinPathProbe = string.Empty,
                ConfigurationFile = string.IsNullOrEmpty(config) ? null : config
            };

            //Generate an appdomain that is unique to the AppBase.
            var suffix = $"{appBase.GetHashCode():X}";
            // The name combines the assembly file name with the hex hash of appBase; for example,
            // Roads with a hash of 1A2B gives GeoLayerDomainRoads1A2B.
            return AppDomain.CreateDomain($"GeoLayerDomain{fileName}{suffix}", null, appDomainSetup);
        }

        private static object CreateLayer(string assemblyPath, string typeName, IMap map)
        {
            var type = Assembly.LoadFile(assemblyPath).GetType(typeName);
            if (type == null)
            {
                throw new InvalidOperationException($"Could not find type {typeName} in assembly {assemblyPath}");
            }

            // A constructor taking IMap is preferred so the plugin receives the proxy; otherwise
            // the public parameterless constructor is used.
            var constructor = type.GetConstructor(new Type[] { typeof(IMap) });
            if (constructor != null)
            {
                return constructor.Invoke(new[] { map });
            }

            var defaultConstructor = type.GetConstructor(new Type[0]);
            if (defaultConstructor == null)
            {
                throw new InvalidOperationException($"Cannot create an instance of {typeName}. Either a public default constructor, or a public constructor taking IMap must be defined");
            }
            return defaultConstructor.Invoke(null);
        }

        private class AppDomainBootstrapper : MarshalByRefNoCleanup
        {
            public IGeoLayer LoadGeoLayer(string fullAssemblyPath, string mainClass, IMap map)
            {
                // Returns null when the created object does not implement IGeoLayer.
                return CreateLayer(fullAssemblyPath, mainClass, map) as IGeoLayer;
            }
        }
    }
}
