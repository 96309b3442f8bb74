// Stand-in for Topshelf's host configurator: keeps the service, its names and its recovery settings. Run-as and
// recovery only matter to an installed Windows service, so the console host records them and does not act on them.
using System;
using System.Collections.Generic;
using Topshelf.ServiceConfigurators;

namespace Topshelf
{
    /// <summary>The started service as the host sees it.</summary>
    public interface IServiceControl
    {
        void Start();
        void Stop();
    }

    public class HostConfigurator
    {
        public string ServiceName { get; private set; }
        public string DisplayName { get; private set; }
        public string Description { get; private set; }
        public bool RunsAsLocalSystem { get; private set; }
        public IList<int> RestartDelaysInMinutes { get; } = new List<int>();
        public IServiceControl ServiceControl { get; private set; }

        public void Service<T>(Action<ServiceConfigurator<T>> configure) where T : class
        {
            var configurator = new ServiceConfigurator<T>();
            configure(configurator);
            ServiceControl = configurator;
        }

        public void RunAsLocalSystem() => RunsAsLocalSystem = true;

        public void SetServiceName(string name) => ServiceName = name;

        public void SetDisplayName(string name) => DisplayName = name;

        public void SetDescription(string description) => Description = description;

        public void EnableServiceRecovery(Action<ServiceRecoveryConfigurator> configure)
            => configure(new ServiceRecoveryConfigurator(RestartDelaysInMinutes));
    }

    public class ServiceRecoveryConfigurator
    {
        private readonly IList<int> _restartDelaysInMinutes;

        internal ServiceRecoveryConfigurator(IList<int> restartDelaysInMinutes)
        {
            _restartDelaysInMinutes = restartDelaysInMinutes;
        }

        public ServiceRecoveryConfigurator RestartService(int delayInMinutes)
        {
            _restartDelaysInMinutes.Add(delayInMinutes);
            return this;
        }
    }
}

namespace Topshelf.ServiceConfigurators
{
    /// <summary>How the service is made, started and stopped.</summary>
    public class ServiceConfigurator<T> : IServiceControl where T : class
    {
        private Func<T> _factory;
        private Action<T> _start;
        private Action<T> _stop;
        private T _service;

        public void ConstructUsing(Func<T> factory) => _factory = factory;

        public void WhenStarted(Action<T> start) => _start = start;

        public void WhenStopped(Action<T> stop) => _stop = stop;

        void IServiceControl.Start()
        {
            _service = _factory != null ? _factory() : Activator.CreateInstance<T>();
            _start?.Invoke(_service);
        }

        void IServiceControl.Stop()
        {
            if (_service != null)
            {
                _stop?.Invoke(_service);
            }
        }
    }
}
