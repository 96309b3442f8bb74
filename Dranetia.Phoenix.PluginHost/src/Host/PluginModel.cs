using System;
using System.Reactive.Subjects;
using Dranetia.Phoenix.Common.Units;
using Dranetia.Phoenix.PluginHost.IPC.Services;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>A running plug-in as the client sees it: its metadata, joystick limits and the notifications it is sent.</summary>
    public class PluginModel : IDisposable
    {
        public PluginMetaData PluginMetaData { get; set; }

        public PluginJoystickLimits JoystickLimits { get; } = new PluginJoystickLimits();

        public Subject<DataSourceState> PlaybackState { get; } = new Subject<DataSourceState>();

        public Subject<DataSource> DataSourcesShown { get; } = new Subject<DataSource>();

        public Subject<DataSource> DataSourcesRemoved { get; } = new Subject<DataSource>();

        public void Dispose()
        {
            PlaybackState.OnCompleted();
            DataSourcesShown.OnCompleted();
            DataSourcesRemoved.OnCompleted();
        }
    }

    /// <summary>The ranges the plug-in's joystick axes are scaled to.</summary>
    public class PluginJoystickLimits
    {
        public Limit X { get; set; } = new Limit(0, 100);

        public Limit Y { get; set; } = new Limit(0, 100);

        public Limit Z { get; set; } = new Limit(0, 100);

        public Limit U { get; set; } = new Limit(0, 100);
    }
}
