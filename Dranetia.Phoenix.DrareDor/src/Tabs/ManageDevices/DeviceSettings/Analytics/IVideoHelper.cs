/*
 * Contract for a disposable video helper that is bound to a view model and a device through
 * Initialize, started at an image size, and can jump in time or refresh its snapshot.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
    public interface IVideoHelper : IDisposable
    {
        bool HasDataSession { get; }

        bool IsJumping { get; }

        void Initialize(ISupportVideoHelper viewModel, ICanConfig device);

        void Start(Size imageSize);

        Task<DateTime?> JumpAsync(DateTime? time);

        Task RefreshSnapshotAsync();
    }
}
