// Stand-in for the video server's client SDK (Dranetia.Serenity): a drawing's default map settings, as a client edits them.
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces.Custom;

    public class SerMapSettings : ISerMapSettings
    {
        private int _cameraNumberColor;

        /// <summary>The colour of the camera numbers on the markers, packed ABGR.</summary>
        public int CameraNumberColor
        {
            get => _cameraNumberColor;
            set
            {
                if (_cameraNumberColor != value)
                {
                    _cameraNumberColor = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>Whether a setting changed since the client last read or saved them.</summary>
        public bool IsDirty { get; set; }
    }
}
