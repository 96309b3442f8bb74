using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.PluginHost.Host.ClientCommunication;
using Dranetia.Phoenix.PluginHost.IPC.Services;
using Dranetia.Phoenix.PluginHost.IPC.Services.ContainerStateService;
using Functional.Option;
using Grpc.Core;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.PluginHost.Host.ClientCommunication.Tests
{
    // 021 hands each request of a plug-in to the assistant of the cell that holds it.
    public class ContainerStateServiceTests
    {
        static ContainerStateServiceTests() => TestSupport.PresentationFrameworkSignatures.Resolve();

        private readonly IPluginRequestAssistant _assistant = Substitute.For<IPluginRequestAssistant>();

        private ContainerStateServiceImpl NewService()
        {
            var pairs = Substitute.For<IPluginPairContainer>();
            pairs.GetAssistant(Arg.Any<ServerCallContext>()).Returns(_assistant);
            return new ContainerStateServiceImpl(pairs, new Logger());
        }

        [Fact]
        public async Task SeekHandsTheAnchorOnAsUtcTimeAndAnswersAFailureInsteadOfThrowing()
        {
            var service = NewService();
            var time = new DateTime(2026, 12, 13, 8, 30, 0, DateTimeKind.Utc);

            var response = await service.Seek(new SeekRequest { SeekState = new SeekState { Anchor = (time - new DateTime(1970, 1, 1)).Ticks } }, null);

            Assert.True(response.Success);
            await _assistant.Received(1).Seek(time);

            _assistant.Pause().Returns<Task>(x => throw new InvalidOperationException("no video"));
            response = await service.Pause(new Request(), null);
            Assert.False(response.Success);
            Assert.Equal("no video", response.ErrorMessage);
        }

        [Fact]
        public async Task FullScreenIsToggledOnlyWhenTheCellIsNotAlreadyInTheRequestedState()
        {
            var service = NewService();
            _assistant.IsFullScreenInParentCell.Returns(true);

            await service.EnableFullScreen(new EnableFullScreenRequest { IsEnabled = true }, null);
            _assistant.DidNotReceive().ToggleFullScreenInParentCell();

            await service.EnableFullScreen(new EnableFullScreenRequest { IsEnabled = false }, null);
            _assistant.Received(1).ToggleFullScreenInParentCell();
        }

        [Fact]
        public async Task OverlayAnchorBecomesTheDockSideOrNoneWithNeutralSizes()
        {
            var service = NewService();

            await service.SetOverlayAnchor(new SetOverlayAnchorRequest { AnchorType = SetOverlayAnchorRequest.Types.AnchorType.Left, Percentage = 25, Min = 40, Max = 300 }, null);
            _assistant.Received(1).SetDockParameters(Arg.Is<Option<Dock>>(d => d.HasValue && d.Value == Dock.Left), 25, 40, 300);

            await service.SetOverlayAnchor(new SetOverlayAnchorRequest { AnchorType = SetOverlayAnchorRequest.Types.AnchorType.None, Percentage = 25, Min = 40, Max = 300 }, null);
            _assistant.Received(1).SetDockParameters(Arg.Is<Option<Dock>>(d => !d.HasValue), 0, 0, 0);
        }
    }
}
