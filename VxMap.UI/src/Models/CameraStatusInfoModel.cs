/*
 * Immutable pair of a caption and a camera tooltip status, both fixed by the constructor.
 */
namespace VxMap.UI.Models
{
    public class CameraStatusInfoModel
    {
        public CameraStatusInfoModel(string caption, ToolTipCameraStatus status)
        {
            Caption = caption;
            Status = status;
        }

        public ToolTipCameraStatus Status { get; }
        public string Caption { get; }

    }
}
