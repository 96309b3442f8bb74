/*
 * Mouse interaction modes; a variable holds one at a time, and None is the default.
 */
namespace Mapping
{
    public enum MouseHandlingMode
    {
        None,
        DraggingCameras,
        Panning,
        Zooming,
        DragZooming,
        MultiSelect,
        DragMultiSelect,
        RotatingCamera,
        DragCameraNonEditMode
    }
}
