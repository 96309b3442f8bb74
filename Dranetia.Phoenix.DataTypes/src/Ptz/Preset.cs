using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.DataTypes.Ptz
{
    /// <summary>
    /// A preset whose actions are given as delegates; one without a delete or reposition action
    /// can't be deleted or repositioned.
    /// </summary>
    public class Preset : IPreset
    {
        private readonly Func<Task> _trigger;
        private readonly Func<Task<bool>> _delete;
        private readonly Func<Task<bool>> _reposition;

        public Preset(string name, string description, Func<Task> trigger = null,
            Func<Task<bool>> delete = null, Func<Task<bool>> reposition = null)
        {
            Name = name;
            Description = description;
            _trigger = trigger;
            _delete = delete;
            _reposition = reposition;
        }

        public string Id { get; set; }

        public string Name { get; }

        public string Description { get; }

        public bool CanDelete => _delete != null;

        public bool CanReposition => _reposition != null;

        public virtual Task Trigger()
        {
            return _trigger?.Invoke() ?? Task.CompletedTask;
        }

        public Task<bool> Delete()
        {
            return _delete?.Invoke() ?? Task.FromResult(false);
        }

        public Task<bool> Reposition()
        {
            return _reposition?.Invoke() ?? Task.FromResult(false);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
