/*
 * Drawing-load outcomes, with OK as zero and the failures numbered after it.
 */
namespace Mapping
{
    public enum LoadDrawingResult
    {
        OK = 0,
        Unsupported,
        NoDWG,
        Error
    }
}
