/*
 * Holds the state that the digital PTZ components share for one cell. Video and ID are read from
 * the element provider on each access. VideoResolution and CurrentZoomPercentage pass straight
 * through to the ViewPort. Because ViewPort is settable, replacing it changes what both of those
 * read and write.
 */
using System.Windows;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Digital
{
    public class DigitalPtzContext
    {
        #region Fields
        private readonly IHaveElement _elementProvider;

        #endregion

        #region Properties

        public IVideoable Video => _elementProvider.Element.Video;

        public IViewPort ViewPort { get; set; }

        public Size VideoResolution
        {
            get => ViewPort.VideoResolution;
            set => ViewPort.VideoResolution = value;
        }

        /// <summary>
        /// Despite its name this is the raw ViewPort zoom factor, which DigitalZoomComponent treats
        /// as starting at 1.0, not a 0–100 percentage.
        /// </summary>
        public double CurrentZoomPercentage
        {
            get => ViewPort.ZoomLevel;
            set => ViewPort.ZoomLevel = value;
        }

        /// <summary>
        /// The ID of the current source
        /// </summary>
        public int ID => _elementProvider.ID;

        #endregion

        #region Constructors

        public DigitalPtzContext(IHaveElement elementProvider, IViewPort viewPort)
        {
            _elementProvider = elementProvider;
            ViewPort = viewPort;
        }

        #endregion
    }
}
