/*
 * Plain stand-in for the native BlowfishDLL.dll that elnoVex's Tombstone calls (it can't be had; its key is inside
 * it). blowfishEncodeHelper does not encrypt: it copies the text into the output block, zero padded, so that the
 * decoder stand-in (stubs/ElnoVexDecoder) can read the credential back. Build: cc -shared -fPIC -o libBlowfishDLL.so
 * BlowfishDLL.c (023's elnoVex.csproj does this at build and copies it beside every program and test that uses elnoVex).
 */
#include <string.h>

int blowfishEncodeHelper(const char *plainText, unsigned char *encodedText, int length)
{
    int n;
    if (plainText == 0 || encodedText == 0 || length <= 0)
        return 0;
    n = (int)strlen(plainText);
    if (n > length)
        n = length;
    memset(encodedText, 0, (size_t)length);
    memcpy(encodedText, plainText, (size_t)n);
    return 1;
}
