/* Plain stand-in for the native issxskp2015.dll (licence dongle, registration, device list and device
 * payload crypto) that 007's ServerApi calls. There is no dongle and no registration here: no lock,
 * not registered, not demo, every device registration is refused, and every device payload is
 * answered as coming from a device that is not registered (httpCommDecrypt code 2).
 * The decryptions (IsscyDecrypt, of_amt_decrypt, of_decrypt) read the cipher of this project's own
 * WebLibrary.LibRequest stand-in (stubs/WebLibrary), so the suite reads back what it wrote there: each
 * byte XOR "LibRequest"[i % 10] XOR i * 31, amounts as hex of their "0.00" text, strings as Base64. */
#include <string.h>

#define AMOUNT_ERROR -99999999.0

int InitXSK(const char *regCode, char *buffer, int size) { if (size > 0) buffer[0] = 0; return -1; }
void UnInit(void) { }
int GDF(char *buffer, int size) { if (size > 0) buffer[0] = 0; return 0; }
int CUIR(int flag, const char *regCode) { return 0; }
int IsRegisted(void) { return 0; }
int IsDemo(void) { return 0; }
int AddDevice(const char *devId, const char *devType, const char *devName, const char *version) { return -1; }
void RemoveDevice(const char *devId) { }
int httpCommDecrypt(const void *data, int length, char *device, void *buffer, int size) { device[0] = 0; return 2; }

static void Unmask(char *data, int n)
{
    for (int i = 0; i < n; i++) data[i] ^= "LibRequest"[i % 10] ^ (char)(i * 31);
}

static int Digit(int c, const char *digits)
{
    const char *p = c ? strchr(digits, c) : NULL;
    return p ? (int)(p - digits) : -1;
}

/* Hex text (two digits a byte) to its plain bytes, NUL-ended; -1 when not hex or too long for size. */
static int Unhex(const char *text, char *out, int size)
{
    int n = (int)strlen(text) / 2;
    if (n >= size) return -1;
    for (int i = 0; i < n; i++)
    {
        int high = Digit(text[2 * i], "0123456789ABCDEF0123456789abcdef"), low = Digit(text[2 * i + 1], "0123456789ABCDEF0123456789abcdef");
        if (high < 0 || low < 0) return -1;
        out[i] = (char)(high % 16 * 16 + low % 16);
    }
    Unmask(out, n);
    out[n] = 0;
    return n;
}

int of_decrypt(const char *text, char *buffer, int size) { return Unhex(text, buffer, size) < 0 ? -1 : 0; }

/* A number as decimal.Parse reads it: blanks, a sign, digits with one point, blanks. */
double of_amt_decrypt(const char *text)
{
    char s[64];
    int n = Unhex(text, s, sizeof s), i = 0, digits = 0, point = 0;
    double value = 0, scale = 1, sign = 1;
    if (n < 0) return AMOUNT_ERROR;
    while (i < n && (s[i] == ' ' || (s[i] >= 9 && s[i] <= 13))) i++;
    if (i < n && (s[i] == '-' || s[i] == '+')) sign = s[i++] == '-' ? -1 : 1;
    for (; i < n; i++)
    {
        if (s[i] == '.' && !point) point = 1;
        else if (s[i] >= '0' && s[i] <= '9') { value = value * 10 + (s[i] - '0'); scale *= point ? 10 : 1; digits++; }
        else break;
    }
    while (i < n && (s[i] == ' ' || (s[i] >= 9 && s[i] <= 13))) i++;
    return digits > 0 && i == n ? sign * value / scale : AMOUNT_ERROR;
}

/* Base64 text to its plain bytes (UTF-8), NUL-ended; -1 when not Base64 or too long for size. */
int IsscyDecrypt(const char *text, char *buffer, int size)
{
    static const char alphabet[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    int length = (int)strlen(text), n = 0;
    if (length % 4) return -1;
    for (int i = 0; i < length; i += 4)
    {
        int q[4], bytes = 3;
        for (int j = 0; j < 4; j++) q[j] = Digit(text[i + j], alphabet);
        if (i + 4 == length && text[i + 3] == '=') bytes = text[i + 2] == '=' ? 1 : 2;
        for (int j = 0; j < 4; j++)
        {
            if (j > bytes) q[j] = 0;
            else if (q[j] < 0) return -1;
        }
        if (n + bytes >= size) return -1;
        unsigned int v = (unsigned int)(q[0] << 18 | q[1] << 12 | q[2] << 6 | q[3]);
        for (int j = 0; j < bytes; j++) buffer[n++] = (char)(v >> (16 - 8 * j));
    }
    Unmask(buffer, n);
    if (size > 0) buffer[n] = 0;
    return 0;
}
