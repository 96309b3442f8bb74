namespace elnoVex.utils
{
    /// <summary>Why a file of the decoder failed (VxdError VXDERR_FILEIO), a code of the newer protocol revision.</summary>
    public enum FILEIO_ERROR_CODE : int
    {
        FILEIO_UNKNOWN_ERROR_CODE = 0,
        OPEN_FAILURE = 1,
        READ_FAILURE = 2,
        SEEK_FAILURE = 3,
        INSUFFICIENT_PERMISSION = 4,
        OUT_OF_SPACE = 5,
    }
}
