namespace elnoVex.utils
{
    // The three enums of 023 utils/enumerations.cs that 031 does not hold (that file is out of the build).

    /// <summary>
    /// Enums used as named constants; cast to int to use the value.
    /// </summary>
    public enum CFG_MAGIC_NUM
    {
        CFG_MAGIC_NUM = 0x1234
    }

    public enum CFG_PORT
    {
        CFG_LISTEN_PORT = 43241
    }

    /// <summary>
    /// Sentinel for an integer that holds no valid value; int.MinValue is used so no ordinary count
    /// or index can be mistaken for it.
    /// </summary>
    public enum TOMBSTONE_CONST
    {
        INVALID_INT = int.MinValue
    }
}
