namespace Dranetia.Phoenix.UI.Tucson.Core.EvoHacks
{
    // Stand-in: the workaround lives in the vendor's graphics driver, which can't be had here; creating it
    // does nothing, so the local decoder keeps its default renderer.

    /// <summary>
    /// Graphics-driver workaround that EvoHackDriverLoader sets up before the local decoder renders
    /// through the GPU (pipeline SoftwareGPU).
    /// </summary>
    internal class IntelGraphicsDriverEvoHack
    {
    }
}
