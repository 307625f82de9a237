/* Stands in for the native zlibwapi.dll (Windows zlib build) that 028 calls through P/Invoke:
 * compress/uncompress with 32-bit lengths, handed on to Debian's zlib (libz.so.1), whose lengths are
 * unsigned long. compress2/uncompress2 are called by name so that these exports do not call themselves. */
extern int compress2(unsigned char *dest, unsigned long *destLen, const unsigned char *source, unsigned long sourceLen, int level);
extern int uncompress2(unsigned char *dest, unsigned long *destLen, const unsigned char *source, unsigned long *sourceLen);

int compress(unsigned char *dest, unsigned int *destLen, const unsigned char *source, unsigned int sourceLen)
{
    unsigned long len = *destLen;
    int ret = compress2(dest, &len, source, sourceLen, -1);
    *destLen = (unsigned int)len;
    return ret;
}

int uncompress(unsigned char *dest, unsigned int *destLen, const unsigned char *source, unsigned int sourceLen)
{
    unsigned long len = *destLen, srcLen = sourceLen;
    int ret = uncompress2(dest, &len, source, &srcLen);
    *destLen = (unsigned int)len;
    return ret;
}
