// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the PTZ controller of a data source, an
// in-memory camera head that keeps its position, moves at the velocities it is sent, and holds presets and a lock.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.Common.Units;
    using Dranetia.Phoenix.Interfaces.Units;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Transport;

    /// <summary>
    /// Positions and velocities are in the units of <see cref="Limits"/> (pan and tilt in hundredths of a degree,
    /// zoom in hundredths of a magnification). An axis sent its full velocity crosses a quarter of its range a second
    /// and stops at its limits. The user acting is the one logged in to the data source's system in this process. A
    /// lock held by another user, until it expires, refuses every command (Ptz_Locked).
    /// </summary>
    public class StorePtzController : ISerPtzController
    {
        /// <summary>The horizontal field of view at zoom 100, in pan units; the picture is 16:9.</summary>
        private const double FieldOfView = 6000;

        private readonly StoreDataSource _dataSource;
        private readonly object _sync = new object();
        private readonly List<PresetEntry> _presets = new List<PresetEntry>();
        private readonly double[] _position = new double[5];
        private readonly int[] _velocity = new int[5];
        private DateTime _updated = DateTime.UtcNow;
        private bool _moving;
        private SerPtzPreset _runningPattern;
        private string _lockOwner;
        private DateTime? _lockExpires;

        internal StorePtzController(StoreDataSource dataSource)
        {
            _dataSource = dataSource;
            _position[Z] = Limits.z.Min();
        }

        private const int X = 0, Y = 1, Z = 2, FocusAxis = 3, IrisAxis = 4;

        public event EventHandler<PtzEventArgs> PtzStarted;

        public event EventHandler<PtzEventArgs> PtzStopped;

        public SerPtzLimits Limits { get; set; } = new SerPtzLimits
        {
            x = new Limit(-18000, 18000), y = new Limit(-9000, 9000), z = new Limit(100, 3000),
            vx = new Limit(-100, 100), vy = new Limit(-100, 100), vz = new Limit(-100, 100),
            focus = new Limit(0, 1000), vfocus = new Limit(-100, 100), iris = new Limit(0, 1000), viris = new Limit(-100, 100),
        };

        public ILimit PresetIndexRange { get; set; } = new Limit(1, 256);

        /// <summary>The patterns (tours) the camera runs; running one pans the camera slowly until it is halted.</summary>
        public IList<SerPtzPreset> Patterns { get; } = new List<SerPtzPreset>();

        public bool CanLock => _dataSource.ActingUserHolds(PermissionId.LockPtz);

        public bool IsClickToCenterAvailable => true;

        public bool IsRefreshPresetsAndPatternsAvailable => true;

        public bool Locked => LockHolder() != null;

        public int? x => (int)Position(X);

        public int? y => (int)Position(Y);

        public int? z => (int)Position(Z);

        public Task Connect() => Task.CompletedTask;

        public Task Disconnect() => Task.CompletedTask;

        public Task PTZ(int? vx = default, int? vy = default, int? vz = default, int? xOffset = default, int? yOffset = default, int? zOffset = default,
            int? focusAbsolute = default, int? focusVelocity = default, int? irisAbsolute = default, int? irisVelocity = default)
        {
            return Command(() =>
            {
                _runningPattern = null;
                SetVelocity(X, vx);
                SetVelocity(Y, vy);
                SetVelocity(Z, vz);
                SetVelocity(FocusAxis, focusVelocity);
                SetVelocity(IrisAxis, irisVelocity);
                MoveTo(X, _position[X] + (xOffset ?? 0));
                MoveTo(Y, _position[Y] + (yOffset ?? 0));
                MoveTo(Z, _position[Z] + (zOffset ?? 0));
                MoveTo(FocusAxis, focusAbsolute ?? _position[FocusAxis]);
                MoveTo(IrisAxis, irisAbsolute ?? _position[IrisAxis]);
            }, xOffset != null || yOffset != null || zOffset != null);
        }

        public Task ZoomAbsolute(int z) => Command(() => { _velocity[Z] = 0; MoveTo(Z, z); }, true);

        public Task Focus(int? focusAbsolute, int? focusVelocity) => PTZ(focusAbsolute: focusAbsolute, focusVelocity: focusVelocity);

        public Task Iris(int? irisAbsolute, int? irisVelocity) => PTZ(irisAbsolute: irisAbsolute, irisVelocity: irisVelocity);

        /// <summary>
        /// Turns the camera to the point of its picture given from the centre (-100..100 of half the picture, Y up) and
        /// zooms by the percentage (100 keeps the zoom). The data source's linked PTZ cameras turn to the same point.
        /// </summary>
        public async Task ClickToCenter(int xAbsoluteOffset, int arg1, int arg2)
        {
            await Command(() =>
            {
                var width = FieldOfView * 100 / Math.Max(1, _position[Z]);
                MoveTo(X, _position[X] + (xAbsoluteOffset / 200.0 * width));
                MoveTo(Y, _position[Y] + (arg1 / 200.0 * width * 9 / 16));
                MoveTo(Z, _position[Z] * arg2 / 100.0);
            }, true);

            var linked = new HashSet<string>((_dataSource.LinkedPtzInfo ?? new List<ISerLinkedPtzInfo>()).Select(l => l.IP).Where(ip => ip != null));
            foreach (var camera in _dataSource.Store.DataSources().OfType<StoreDataSource>().Where(d => d != _dataSource && linked.Contains(d.IP ?? string.Empty)))
            {
                if (camera.EmbeddedPtzController is StorePtzController controller)
                {
                    await controller.ClickToCenter(xAbsoluteOffset, arg1, arg2);
                }
            }
        }

        /// <summary>The presets: triggering one turns the camera to where it was saved; repositioning saves it here.</summary>
        public Task<SerPtzPresets> GetPtzPresetsAsync()
        {
            lock (_sync)
            {
                var items = _presets.Select(p => new SerPtzPreset
                {
                    Id = p.Given.Id, Name = p.Given.Name, Description = p.Given.Description, X = p.Given.X, Y = p.Given.Y, Z = p.Given.Z,
                    TriggerAction = () => Command(() => { MoveTo(X, p.At[X]); MoveTo(Y, p.At[Y]); MoveTo(Z, p.At[Z]); }, true),
                    DeleteAction = () => Changed(() => _presets.Remove(p)),
                    RepositionAction = () => Changed(() => Array.Copy(_position, p.At, 3)),
                }).ToList();
                return Task.FromResult(new SerPtzPresets { Items = items, AddAction = Add });
            }
        }

        public Task<SerPtzPatterns> GetPtzPatternsAsync()
        {
            lock (_sync)
            {
                var patterns = new SerPtzPresets
                {
                    Items = Patterns.Select(p => new SerPtzPreset
                    {
                        Id = p.Id, Name = p.Name, Description = p.Description,
                        TriggerAction = () => Command(() => { SetVelocity(X, Limits.vx.Max() / 4); _runningPattern = p; }, false),
                    }).ToList(),
                };
                return Task.FromResult(new SerPtzPatterns { Patterns = patterns, HaltAction = Halt });
            }
        }

        /// <summary>The presets and patterns are the store's own, so there is nothing to read again from the camera.</summary>
        public Task RefreshPresetsAndPatterns() => Task.CompletedTask;

        public Task<SerPtzLockState> GetPtzLock()
        {
            var holder = LockHolder();
            var seconds = holder != null && _lockExpires.HasValue ? (uint?)Math.Ceiling((_lockExpires.Value - DateTime.UtcNow).TotalSeconds) : null;
            return Task.FromResult(new SerPtzLockState(seconds, holder != null) { Owner = holder });
        }

        /// <summary>The user this controller acts for: the one logged in to the data source's system.</summary>
        public Task<ISerUser> GetPtzUser() =>
            new SerenityConnectionStore().GetClient(_dataSource.SystemId)?.CachedSystem?.GetUserAsync() ?? Task.FromResult<ISerUser>(null);

        /// <summary>Locks the camera for the acting user (for the seconds asked, or until released), or releases it.</summary>
        public async Task SetPtzLock(SerPtzLockState lockState)
        {
            var user = (await GetPtzUser())?.Name;
            _dataSource.Store.Change(() =>
            {
                lock (_sync)
                {
                    RefuseWhenLockedByOther(user);
                    _lockOwner = lockState.Lock ? user : null;
                    return _lockExpires = lockState.Lock && lockState.ExpireSeconds.HasValue ? DateTime.UtcNow.AddSeconds(lockState.ExpireSeconds.Value) : (DateTime?)null;
                }
            });

            _dataSource.Store.Publish(lockState.Lock ? "system/ptz_lock" : "system/ptz_unlock", _dataSource.ID, null, user);
        }

        private string LockHolder()
        {
            lock (_sync)
            {
                return _lockExpires.HasValue && _lockExpires.Value <= DateTime.UtcNow ? null : _lockOwner;
            }
        }

        private void RefuseWhenLockedByOther(string user)
        {
            var holder = LockHolder();
            if (holder != null && !string.Equals(holder, user, StringComparison.OrdinalIgnoreCase))
            {
                throw new SerenityException(HttpStatusCode.Forbidden, SerenityCode.Ptz_Locked, "The camera is locked by " + holder + ".");
            }
        }

        /// <summary>Runs a command for the acting user; an instant move reports a start and a stop.</summary>
        private async Task Command(Action command, bool instant)
        {
            var user = (await GetPtzUser())?.Name;
            bool started = false, stopped = false;
            _dataSource.Store.Change(() =>
            {
                lock (_sync)
                {
                    RefuseWhenLockedByOther(user);
                    Advance();
                    var wasMoving = _moving;
                    command();
                    _moving = _velocity.Any(v => v != 0);
                    started = (instant || _moving) && !wasMoving;
                    return stopped = (instant || wasMoving) && !_moving;
                }
            });

            if (started)
            {
                PtzStarted?.Invoke(this, new PtzEventArgs(DateTime.UtcNow));
            }

            if (stopped)
            {
                PtzStopped?.Invoke(this, new PtzEventArgs(DateTime.UtcNow));
            }
        }

        private async Task<bool> Add(SerPtzPreset preset)
        {
            var user = (await GetPtzUser())?.Name;
            return _dataSource.Store.Change(() =>
            {
                lock (_sync)
                {
                    RefuseWhenLockedByOther(user);
                    Advance();
                    var id = preset.Id ?? (_presets.Select(p => int.TryParse(p.Given.Id, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
                    _presets.RemoveAll(p => p.Given.Id == id);
                    var given = new SerPtzPreset { Id = id, Name = preset.Name ?? id, Description = preset.Description, X = preset.X, Y = preset.Y, Z = preset.Z };
                    _presets.Add(new PresetEntry { Given = given, At = (double[])_position.Clone() });
                    return true;
                }
            });
        }

        private async Task<bool> Changed(Func<bool> change)
        {
            var user = (await GetPtzUser())?.Name;
            return _dataSource.Store.Change(() =>
            {
                lock (_sync)
                {
                    RefuseWhenLockedByOther(user);
                    Advance();
                    return change();
                }
            });
        }

        private Task<bool> Changed(Action change) => Changed(() => { change(); return true; });

        private async Task<bool> Halt()
        {
            var running = _runningPattern != null;
            if (running)
            {
                await PTZ(0, 0, 0);
            }

            return running;
        }

        private double Position(int axis)
        {
            lock (_sync)
            {
                Advance();
                return _position[axis];
            }
        }

        /// <summary>Moves every axis on by its velocity for the time since the last update.</summary>
        private void Advance()
        {
            var now = DateTime.UtcNow;
            var seconds = (now - _updated).TotalSeconds;
            _updated = now;
            for (var axis = 0; axis < _velocity.Length; axis++)
            {
                if (_velocity[axis] != 0)
                {
                    var range = Range(axis);
                    var speed = Speed(axis);
                    MoveTo(axis, _position[axis] + (_velocity[axis] / (double)Math.Max(Math.Abs(speed.Min()), Math.Abs(speed.Max())) * (range.Max() - range.Min()) / 4 * seconds));
                }
            }
        }

        private void SetVelocity(int axis, int? velocity)
        {
            if (velocity.HasValue)
            {
                _velocity[axis] = Math.Max(Speed(axis).Min(), Math.Min(Speed(axis).Max(), velocity.Value));
            }
        }

        private void MoveTo(int axis, double value)
        {
            _position[axis] = Math.Max(Range(axis).Min(), Math.Min(Range(axis).Max(), value));
        }

        private ILimit Range(int axis) => new[] { Limits.x, Limits.y, Limits.z, Limits.focus, Limits.iris }[axis];

        private ILimit Speed(int axis) => new[] { Limits.vx, Limits.vy, Limits.vz, Limits.vfocus, Limits.viris }[axis];

        /// <summary>A preset as it was saved, and the camera position it turns to.</summary>
        private class PresetEntry
        {
            public SerPtzPreset Given { get; set; }

            public double[] At { get; set; }
        }
    }
}
