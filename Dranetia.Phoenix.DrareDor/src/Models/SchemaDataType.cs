/*
 * Save paths for settings and the kinds of value a setting schema can declare.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    public enum SaveMethod
    {
        /// <summary>
        /// NONE is 0 and is therefore the default value.
        /// </summary>
        NONE,

        SET_CONFIG,
        UPDATE_DEVICE,
        UPDATE_DATASOURCE,
        UPDATE_DRIVER
    }

    public enum SchemaDataType
    {
        BOOLEAN,
        INTEGER,
        STRING,
        UNKNOWN,
        SELECTION,
        RUNNING_TIME,
        PASSWORD,
        FILE_ID,
        TIME,
        COMMAND,
        WARNING
    }
}
