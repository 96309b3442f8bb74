using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DataTypes.Constants;
using Dranetia.Phoenix.PluginHostInterfaces;
using EsriImpl.Controls;
using VxMap.UI.Infrastructure;
using VxMap.UI.Services;
using Xunit;

namespace VxMap.UI.Tests
{
    public class JoystickDataProcessTests
    {
        [Fact]
        public async Task AMoveFocusesTheMapAndAPushLaunchesEveryShownCamera()
        {
            var map = new Map("cam-1", "cam-2");
            var app = new App();
            var input = new Input();

            await new JoystickDataProcess<IMapView>(map, app, input, new JoystickData(80, 50, 50, 50), "VXRESOURCEID", null, null).Execute();
            Assert.True(map.Focused);
            Assert.Single(input.Moves);
            Assert.Empty(app.Launched);

            await new JoystickDataProcess<IMapView>(map, app, input, new JoystickData(50, 50, 50, 100), "VXRESOURCEID", null, null).Execute();
            Assert.Equal(new[] { "cam-1", "cam-2" }, app.Launched);
        }

        private class Map : IMapView
        {
            private readonly List<string> _shown;

            public Map(params string[] shown) => _shown = new List<string>(shown);

            public bool Focused { get; private set; }
            public bool HasKeyboardFocus => Focused;
            public Task TryKeyboardFocus() { Focused = true; return Task.CompletedTask; }
            public Task<List<string>> GetShownDatasourceIds() => Task.FromResult(_shown);
        }

        private class Input : IInputSimulator
        {
            public List<JoystickData> Moves { get; } = new List<JoystickData>();
            public Task MoveJoystick(JoystickData data) { Moves.Add(data); return Task.CompletedTask; }
        }

        private class App : IApplicationModel
        {
            public List<string> Launched { get; } = new List<string>();
            public event PropertyChangedEventHandler PropertyChanged;
            public bool IsLoading => false;
            public bool ShowLayersPanel { get; set; }
            public void EnsureDisposeOnExit(IDisposable disposable) { }
            public void HandleJoystickData(JoystickData data) { }
            public void SetSystemInfo(string baseUri, string authToken) { }
            public void CenterMapOnCamera(string resourceId) { }
            public IObservable<string> CenterOnCamera => Observable.Empty<string>();
            public IObservable<JoystickData> JoystickData => Observable.Empty<JoystickData>();
            public void LaunchContentById(string dataSourceId) => Launched.Add(dataSourceId);
            public void LaunchContent(List<LaunchContent> launchContents) { }
            public bool IsCameraOnScreen(int number) => false;
            public Task Exit() => Task.CompletedTask;
        }
    }
}
