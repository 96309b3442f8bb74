/*
 * Sixteen compass directions, counterclockwise from north, plus NONE for no direction.
 */
namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse
{
    public enum PtzDirection
    {
        N,
        NNW,
        NW,
        WNW,
        W,
        WSW,
        SW,
        SSW,
        S,
        SSE,
        SE,
        ESE,
        E,
        ENE,
        NE,
        NNE,
        NONE
    }
}
