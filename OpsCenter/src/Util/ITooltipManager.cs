using System.Linq;
using Dranetia.Phoenix.Interfaces;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// manager for loose tooltips
    /// </summary>
    public interface ITooltipManager
    {
        /// <summary>
        /// Retrieves the tooltip mapped to the supplied object or absent
        /// 
        /// </summary>
        /// <param name="key">the object that references the tooltip</param>
        /// <returns>the tooltip instance that indentifies content and settings for the tooltip</returns>
        ITooltip GetTooltip(object key);


        /// <summary>
        /// sets a tooltip to match the supplied object
        /// </summary>
        /// <param name="key">the object that references the tooltip</param>
        /// <param name="tooltip">the tooltip to associate to the object</param>
        void SetTooltip(object key, ITooltip tooltip);


        /// <summary>
        /// close the supplied key's tooltip and remove it
        /// </summary>
        /// <param name="key">the key used to retrieve a specific tooltip</param>
        /// <returns>true if exists and was removed, otherwise false</returns>
        bool CloseTooltip(object key);

        /// <summary>
        /// removes the supplied key from the map
        /// </summary>
        /// <param name="key">the key used to associate the tooltip to map</param>
        void ClearTooltip(object key);
    }
}
