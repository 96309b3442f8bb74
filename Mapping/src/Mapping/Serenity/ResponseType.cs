/*
 * Kinds of response payload, with JSON as zero and so the default.
 */
namespace Mapping.Serenity
{
    public enum ResponseType
    {
        JSON = 0,
        IMAGE,
        MULTI_IMAGE,
        BINARY
    }
}
