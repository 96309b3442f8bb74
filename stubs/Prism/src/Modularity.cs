// Stand-in for Prism's Prism.Modularity: modules, their attribute and the catalog a bootstrapper fills and starts.
using System;
using System.Collections.Generic;

namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }

        public bool OnDemand { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<Type> Modules { get; }
    }

    /// <summary>The module types, in the order they were added; the bootstrapper initializes them in that order.</summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<Type> _modules = new List<Type>();

        public IEnumerable<Type> Modules => _modules;

        public ModuleCatalog AddModule(Type moduleType)
        {
            if (!typeof(IModule).IsAssignableFrom(moduleType))
                throw new ArgumentException($"{moduleType} is not an IModule.", nameof(moduleType));
            _modules.Add(moduleType);
            return this;
        }
    }
}
