/*
 * Names the two visual themes a popup can use: white or high visibility.
 */
namespace Dranetia.Phoenix.UI.Core.Constants
{
    public enum PopupThemeType
    {
        WHITE,
        HIGH_VISIBILITY
    }
}
