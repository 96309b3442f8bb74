/*
 * Declares an empty internal class with no members.
 */
namespace Dranetia.Phoenix.UI.Login.Converters
{
    internal class ConverterParams
    {
    }
}
