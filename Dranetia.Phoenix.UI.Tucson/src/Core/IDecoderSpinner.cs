/*
 * Spinner animation frames, one byte array each, with the scaled spinner size.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public interface IDecoderSpinner
    {
        byte[][] FrameData { get; }
        int ScaledSpinnerWidth { get; }
        int ScaledSpinnerHeight { get; }
    }
}
