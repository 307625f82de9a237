/* Plain stand-in for the native issxskp2015.dll (licence dongle, registration, device list and device
 * payload crypto) that 007's ServerApi calls. There is no dongle and no registration here: no lock,
 * not registered, not demo, every device registration is refused, and every device payload is
 * answered as coming from a device that is not registered (httpCommDecrypt code 2). */

int InitXSK(const char *regCode, char *buffer, int size) { if (size > 0) buffer[0] = 0; return -1; }
void UnInit(void) { }
int GDF(char *buffer, int size) { if (size > 0) buffer[0] = 0; return 0; }
int CUIR(int flag, const char *regCode) { return 0; }
int IsRegisted(void) { return 0; }
int IsDemo(void) { return 0; }
int AddDevice(const char *devId, const char *devType, const char *devName, const char *version) { return -1; }
void RemoveDevice(const char *devId) { }
int httpCommDecrypt(const void *data, int length, char *device, void *buffer, int size) { device[0] = 0; return 2; }
