/*
 * Holds one host's identity, online flag, type and device, and lazily fetches and caches the
 * device's configuration resource and its auth and time sub-resources. Each public getter waits on
 * a shared AsyncGate with a five-second TIMEOUT and reopens it in finally, so the lazy fetches are
 * coordinated through that gate. The auth and time getters reach the base configuration through
 * EnsureConfigIsSet, which does not touch the gate and can therefore run inside their gated
 * section. Dispose releases the gate.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Serenity.Interfaces;
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    internal class HostInfo : IDisposable
    {
        private static readonly TimeSpan TIMEOUT = TimeSpan.FromSeconds(5);

        private ISerConfig _serConfig;
        private ISerConfigAuth _serConfigAuth;
        private ISerConfigTime _serConfigTime;
        private readonly AsyncGate _gate = new AsyncGate(true);

        public HostInfo()
        {
            IsOnline = false;
            Type = HostType.Unknown;
        }

        public string HostId { get; set; }
        public bool IsOnline { get; set; }
        public HostType Type { get; set; }
        public ISerDevice HostDevice { get; set; }

        public async Task<ISerConfig> GetConfigAsync()
        {
            await _gate.WaitForGateToOpen(TIMEOUT);
            try
            {
                // The configuration is fetched only when the device grants config permission and
                // nothing is cached yet; without permission this returns null.
                if (HostDevice.HasConfigPermission && _serConfig == null)
                {
                    _serConfig = await HostDevice.GetConfigAsync();
                }
                return _serConfig;
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers receive null instead of an
                // exception.
                Log.Error("An error was encountered when attempting to get the device configuration resource.", e);
            }
            finally
            {
                _gate.OpenGate();
            }
            return null;
        }

        public async Task<ISerConfigAuth> GetConfigAuth()
        {
            try
            {
                await _gate.WaitForGateToOpen(TIMEOUT);
                var serConfig = await EnsureConfigIsSet();
                if (serConfig != null && serConfig.HasAuthLink && _serConfigAuth == null)
                {
                    // The auth resource is fetched only when the configuration exists and
                    // advertises an auth link; once set, it is reused on every later call.
                    _serConfigAuth = await serConfig.GetConfigAuthAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error("Error getting config object", e);
            }
            finally
            {
                _gate.OpenGate();
            }
            return _serConfigAuth;
        }

        public async Task<ISerConfigTime> GetTimeConfigAsync()
        {
            try
            {
                await _gate.WaitForGateToOpen(TIMEOUT);
                var serConfig = await EnsureConfigIsSet();
                if (serConfig != null && serConfig.HasTimeLink && _serConfigTime == null)
                {
                    // There is no catch in this method: an exception from GetConfigTimeAsync
                    // reaches the caller after the gate is reopened, while failures inside
                    // EnsureConfigIsSet are already logged there.
                    _serConfigTime = await serConfig.GetConfigTimeAsync();
                }
            }
            finally
            {
                _gate.OpenGate();
            }
            return _serConfigTime;
        }

        private async Task<ISerConfig> EnsureConfigIsSet()
        {
            try
            {
                if (HostDevice.HasConfigPermission && _serConfig == null)
                {
                    _serConfig = await HostDevice.GetConfigAsync();
                }
                return _serConfig;
            }
            catch (Exception e)
            {
                Log.Error("An error was encountered when attempting to get the device configuration resource.", e);
                return null;
            }
        }

        public void Dispose()
        {
            _gate?.Dispose();
        }
    }
}
