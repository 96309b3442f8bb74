// Stand-in for the video server's client SDK (Dranetia.Serenity): one preset of a PTZ camera. The controller that
// lists it hands in what triggering, deleting and repositioning it do.
namespace Dranetia.Serenity.Resources
{
    using System;
    using System.Threading.Tasks;

    public class SerPtzPreset
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public Func<Task> TriggerAction { get; set; }

        public Func<Task<bool>> DeleteAction { get; set; }

        public Func<Task<bool>> RepositionAction { get; set; }

        public bool CanDelete => DeleteAction != null;

        public bool CanReposition => RepositionAction != null;

        public Task Trigger() => TriggerAction?.Invoke() ?? Task.CompletedTask;

        public Task<bool> DeleteAsync() => DeleteAction?.Invoke() ?? Task.FromResult(false);

        public Task<bool> Reposition() => RepositionAction?.Invoke() ?? Task.FromResult(false);
    }
}
