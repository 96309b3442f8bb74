using System.Collections.Concurrent;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>The loose tooltips, each kept under the object it belongs to.</summary>
    public class TooltipManager : ITooltipManager
    {
        private readonly ConcurrentDictionary<object, ITooltip> _tooltips = new ConcurrentDictionary<object, ITooltip>();

        public ITooltip GetTooltip(object key) => key != null && _tooltips.TryGetValue(key, out var tooltip) ? tooltip : null;

        public void SetTooltip(object key, ITooltip tooltip) => _tooltips[key] = tooltip;

        public bool CloseTooltip(object key)
        {
            if (key == null || !_tooltips.TryRemove(key, out var tooltip))
            {
                return false;
            }

            tooltip?.CloseTooltip();
            return true;
        }

        public void ClearTooltip(object key)
        {
            if (key != null)
            {
                _tooltips.TryRemove(key, out _);
            }
        }
    }
}
