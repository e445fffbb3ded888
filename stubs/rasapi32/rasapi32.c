/*
 * Stand-in for Windows' rasapi32.dll (Remote Access Service), for running the Dashboard under
 * Mono on Linux. It keeps a phone book (entries and their credentials) and the one dial-up
 * connection in memory, for the entry points that 014's NativeRasApi declares: entry properties
 * and credentials, dialing (synchronously, or asynchronously with RasDialFunc2 notifications from
 * a thread of its own), connection status and statistics (a steady traffic while connected), enumeration, hang-up, error strings.
 * Structures follow 014's declarations (Pack 4, 2-byte UTF-16 strings); RASDIALPARAMS comes as
 * Mono lays out CharSet.Auto (1-byte strings) or as Windows does (UTF-16), told apart by its size.
 * The network it dials into: the number is the entry's (or the one given), a GPRS dial string
 * ("*99...#"); when RASAPI32_ACCOUNT is set ("user:password"), only that account authenticates.
 * RasConnectionNotification accepts the handle but never signals it (a .so cannot set Mono's
 * events); the dial notifications report the states.
 * Built by DORLATO.Dashboard.Interop's project into librasapi32.so, mapped by DORLATO.Dashboard.Interop.dll.config.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include <time.h>
#include <unistd.h>
#include <dirent.h>
#include <stdio.h>

typedef uint16_t wchar;

#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_BUFFER_TOO_SMALL 603
#define ERROR_CANNOT_FIND_PHONEBOOK_ENTRY 623
#define ERROR_INVALID_SIZE 632
#define ERROR_PORT_ALREADY_OPEN 633
#define ERROR_NO_CONNECTION 668
#define ERROR_NO_DIALTONE 680
#define ERROR_AUTHENTICATION_FAILURE 691

enum { OpenPort = 0, PortOpened, ConnectDevice, DeviceConnected, AllDevicesConnected, Authenticate,
       Authenticated = 14, Connected = 0x2000, Disconnected = 0x2001 };

#pragma pack(push, 4)
typedef struct { uint8_t a, b, c, d; } RASIPADDR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

typedef struct {
    int32_t dwSize, dwfOptions, dwCountryID, dwCountryCode;
    wchar szAreaCode[11], szLocalPhoneNumber[129];
    int32_t dwAlternateOffset;
    RASIPADDR ipaddr, ipaddrDns, ipaddrDnsAlt, ipaddrWins, ipaddrWinsAlt;
    int32_t dwFrameSize, dwfNetProtocols, dwFramingProtocol;
    wchar szScript[260], szAutodialDll[260], szAutodialFunc[260], szDeviceType[17], szDeviceName[129];
    wchar szX25PadType[33], szX25Address[201], szX25Facilities[201], szX25UserData[201];
    int32_t dwChannels, dwReserved1, dwReserved2, dwSubEntries, dwDialMode, dwDialExtraPercent;
    int32_t dwDialExtraSampleSeconds, dwHangUpExtraPercent, dwHangUpExtraSampleSeconds;
    int32_t dwIdleDisconnectSeconds, dwType, dwEncryptionType, dwCustomAuthKey;
    GUID guidId;
    wchar szCustomDialDll[260];
    int32_t dwVpnStrategy, dwfOptions2, dwfOptions3;
    wchar szDnsSuffix[256];
    int32_t dwTcpWindowSize;
    wchar szPrerequisitePbk[260], szPrerequisiteEntry[257];
    int32_t dwRedialCount, dwRedialPause;
} RASENTRY;

typedef struct { int32_t dwSize, dwMask; wchar szUserName[257], szPassword[257], szDomain[16]; } RASCREDENTIALS;

typedef struct {
    int32_t dwSize; void *hrasconn;
    wchar szEntryName[257], szDeviceType[17], szDeviceName[129], szPhonebook[260];
    int32_t dwSubEntry; GUID guidEntry; int32_t dwFlags; int64_t luid;
} RASCONN;

typedef struct {
    int32_t dwSize, rasconnstate; uint32_t dwError;
    wchar szDeviceType[17], szDeviceName[129], szPhoneNumber[129];
} RASCONNSTATUS;

typedef struct { int32_t dwSize; wchar szDeviceType[17], szDeviceName[129]; } RASDEVINFO;

typedef struct { int32_t dwSize; uint32_t counters[14]; } RAS_STATS;
#pragma pack(pop)

/* RASDIALPARAMS with 1-byte strings (Mono's CharSet.Auto) and with UTF-16 strings (Windows). */
typedef struct {
    int32_t dwSize;
    char szEntryName[257], szPhoneNumber[129], szCallbackNumber[129], szUserName[257], szPassword[257], szDomain[16];
    int32_t dwSubEntry; intptr_t dwCallbackId;
} RASDIALPARAMSA;
typedef struct {
    int32_t dwSize;
    wchar szEntryName[257], szPhoneNumber[129], szCallbackNumber[129], szUserName[257], szPassword[257], szDomain[16];
    int32_t dwSubEntry; intptr_t dwCallbackId;
} RASDIALPARAMSW;

typedef int (*RasDialFunc2)(int callbackId, int subEntry, void *handle, int message, int state, uint32_t error, uint32_t extendedError);

typedef struct entry {
    wchar name[257];
    RASENTRY props;
    RASCREDENTIALS creds;
    struct entry *next;
} entry;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static entry *phonebook;
static struct {
    intptr_t handle;      /* 0: no connection */
    int state;
    uint32_t error;
    wchar entryName[257], phoneNumber[129], deviceType[17], deviceName[129];
    wchar user[257], password[257];
    struct timespec since;
    RasDialFunc2 notifier;
    intptr_t callbackId;
} conn;
static intptr_t nextHandle = 0x1000;

static size_t wlen(const wchar *s) { size_t n = 0; if (s) while (s[n]) n++; return n; }
static int wcmp(const wchar *a, const wchar *b) { while (*a && *a == *b) { a++; b++; } return *a - *b; }
static void wcopy(wchar *to, const wchar *from, size_t size)
{
    size_t n = from ? wlen(from) : 0;
    if (n >= size) n = size - 1;
    if (n) memcpy(to, from, n * sizeof(wchar));
    to[n] = 0;
}
/* Widens a 1-byte (UTF-8, kept to ASCII here) string. */
static void widen(wchar *to, const char *from, size_t size)
{
    size_t n = 0;
    while (from[n] && n < size - 1) { to[n] = (unsigned char)from[n]; n++; }
    to[n] = 0;
}
static void narrow(char *to, const wchar *from, size_t size)
{
    size_t n = 0;
    while (from[n] && n < size - 1) { to[n] = (char)from[n]; n++; }
    to[n] = 0;
}

static entry *find_entry(const wchar *name)
{
    entry *e;
    for (e = phonebook; e; e = e->next) if (name && wcmp(e->name, name) == 0) return e;
    return NULL;
}

uint32_t RasSetEntryPropertiesW(const wchar *phonebookPath, const wchar *entryName, RASENTRY *props, int32_t size, void *deviceInfo, int32_t deviceInfoSize)
{
    entry *e;
    if (!entryName || !wlen(entryName) || !props) return ERROR_INVALID_PARAMETER;
    if (size != (int32_t)sizeof(RASENTRY) || props->dwSize != (int32_t)sizeof(RASENTRY)) return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    e = find_entry(entryName);
    if (!e) {
        e = calloc(1, sizeof(entry));
        wcopy(e->name, entryName, 257);
        e->next = phonebook;
        phonebook = e;
    }
    e->props = *props;
    pthread_mutex_unlock(&lock);
    return 0;
}

uint32_t RasGetEntryPropertiesW(const wchar *phonebookPath, const wchar *entryName, RASENTRY *props, int32_t *size, void **deviceInfo, int32_t *deviceInfoSize)
{
    entry *e;
    uint32_t result = 0;
    if (deviceInfo) *deviceInfo = NULL;
    if (deviceInfoSize) *deviceInfoSize = 0;
    if (!size) return ERROR_INVALID_PARAMETER;
    if (!props || *size < (int32_t)sizeof(RASENTRY)) { *size = sizeof(RASENTRY); return ERROR_BUFFER_TOO_SMALL; }
    if (props->dwSize != (int32_t)sizeof(RASENTRY)) return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    e = find_entry(entryName);
    if (e) *props = e->props; else result = ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    pthread_mutex_unlock(&lock);
    return result;
}

uint32_t RasSetCredentialsW(const wchar *phonebookPath, const wchar *entryName, RASCREDENTIALS *creds, int clear)
{
    entry *e;
    uint32_t result = 0;
    if (!creds) return ERROR_INVALID_PARAMETER;
    if (creds->dwSize != (int32_t)sizeof(RASCREDENTIALS)) return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    e = find_entry(entryName);
    if (!e) result = ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    else {
        if (creds->dwMask & 1) wcopy(e->creds.szUserName, clear ? NULL : creds->szUserName, 257);
        if (creds->dwMask & 2) wcopy(e->creds.szPassword, clear ? NULL : creds->szPassword, 257);
        if (creds->dwMask & 4) wcopy(e->creds.szDomain, clear ? NULL : creds->szDomain, 16);
        e->creds.dwMask |= creds->dwMask;
        if (clear) e->creds.dwMask &= ~creds->dwMask;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

uint32_t RasGetCredentialsW(const wchar *phonebookPath, const wchar *entryName, RASCREDENTIALS *creds)
{
    entry *e;
    uint32_t result = 0;
    int32_t mask;
    if (!creds) return ERROR_INVALID_PARAMETER;
    if (creds->dwSize != (int32_t)sizeof(RASCREDENTIALS)) return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    e = find_entry(entryName);
    if (!e) result = ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    else {
        /* The mask comes back with the members that are stored. */
        mask = creds->dwMask & e->creds.dwMask;
        memset(creds->szUserName, 0, sizeof(creds->szUserName) + sizeof(creds->szPassword) + sizeof(creds->szDomain));
        if (mask & 1) wcopy(creds->szUserName, e->creds.szUserName, 257);
        if (mask & 2) wcopy(creds->szPassword, e->creds.szPassword, 257);
        if (mask & 4) wcopy(creds->szDomain, e->creds.szDomain, 16);
        creds->dwMask = mask;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

/* The network's answer to the credentials: any, or only RASAPI32_ACCOUNT's. */
static int authenticates(const wchar *user, const wchar *password)
{
    const char *account = getenv("RASAPI32_ACCOUNT");
    char u[257], p[257], expected[520];
    if (!account) return 1;
    narrow(u, user, sizeof u);
    narrow(p, password, sizeof p);
    snprintf(expected, sizeof expected, "%s:%s", u, p);
    return strcmp(account, expected) == 0;
}

static int is_gprs_number(const wchar *number)
{
    size_t n = wlen(number);
    return n >= 4 && number[0] == '*' && number[1] == '9' && number[2] == '9' && number[n - 1] == '#';
}

/* Walks the dial through its steps; returns 0 when connected, or the error that ended it. */
static uint32_t run_dial(void)
{
    static const int steps[] = { OpenPort, PortOpened, ConnectDevice, DeviceConnected, AllDevicesConnected, Authenticate, Authenticated, Connected };
    size_t i;
    uint32_t error = 0;
    RasDialFunc2 notifier;
    intptr_t handle, callbackId;
    for (i = 0; i < sizeof steps / sizeof steps[0]; i++) {
        pthread_mutex_lock(&lock);
        if (conn.handle == 0) { pthread_mutex_unlock(&lock); return ERROR_NO_CONNECTION; }
        if (steps[i] == DeviceConnected && !is_gprs_number(conn.phoneNumber)) error = ERROR_NO_DIALTONE;
        if (steps[i] == Authenticated && !authenticates(conn.user, conn.password)) error = ERROR_AUTHENTICATION_FAILURE;
        conn.state = error ? conn.state : steps[i];
        conn.error = error;
        if (steps[i] == Connected) clock_gettime(CLOCK_MONOTONIC, &conn.since);
        notifier = conn.notifier;
        handle = conn.handle;
        callbackId = conn.callbackId;
        pthread_mutex_unlock(&lock);
        if (notifier && !notifier((int)callbackId, 0, (void *)handle, 0xCCCD, steps[i], error, 0)) {
            pthread_mutex_lock(&lock);
            conn.notifier = NULL;
            pthread_mutex_unlock(&lock);
        }
        if (error) return error;
        usleep(5000);
    }
    return 0;
}

static void *dial_thread(void *arg) { run_dial(); return NULL; }

uint32_t RasDialW(void *extensions, const wchar *phonebookPath, void *dialParams, uint32_t notifierType, RasDialFunc2 notifier, intptr_t *handle)
{
    wchar name[257], number[129], user[257], password[257];
    entry *e;
    int32_t size;
    pthread_t thread;
    if (!dialParams || !handle) return ERROR_INVALID_PARAMETER;
    size = *(int32_t *)dialParams;
    if (size == (int32_t)sizeof(RASDIALPARAMSA)) {
        RASDIALPARAMSA *p = dialParams;
        widen(name, p->szEntryName, 257); widen(number, p->szPhoneNumber, 129);
        widen(user, p->szUserName, 257); widen(password, p->szPassword, 257);
    } else if (size == (int32_t)sizeof(RASDIALPARAMSW)) {
        RASDIALPARAMSW *p = dialParams;
        wcopy(name, p->szEntryName, 257); wcopy(number, p->szPhoneNumber, 129);
        wcopy(user, p->szUserName, 257); wcopy(password, p->szPassword, 257);
    } else return ERROR_INVALID_SIZE;
    if (notifierType != 0 && notifierType != 2) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    e = find_entry(name);
    if (!e) { pthread_mutex_unlock(&lock); return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY; }
    /* A dial that ended in an error has freed the port. */
    if (conn.handle && !conn.error) { pthread_mutex_unlock(&lock); return ERROR_PORT_ALREADY_OPEN; }
    memset(&conn, 0, sizeof conn);
    conn.handle = nextHandle++;
    wcopy(conn.entryName, name, 257);
    wcopy(conn.phoneNumber, wlen(number) ? number : e->props.szLocalPhoneNumber, 129);
    wcopy(conn.deviceType, e->props.szDeviceType, 17);
    wcopy(conn.deviceName, e->props.szDeviceName, 129);
    wcopy(conn.user, user, 257);
    wcopy(conn.password, password, 257);
    conn.notifier = notifierType == 2 ? notifier : NULL;
    *handle = conn.handle;
    pthread_mutex_unlock(&lock);
    if (conn.notifier) {
        if (pthread_create(&thread, NULL, dial_thread, NULL) != 0) return ERROR_INVALID_PARAMETER;
        pthread_detach(thread);
        return 0;
    }
    return run_dial();
}

uint32_t RasHangUpW(intptr_t handle)
{
    uint32_t result = 0;
    pthread_mutex_lock(&lock);
    if (handle == 0 || handle != conn.handle) result = ERROR_INVALID_HANDLE;
    else conn.handle = 0;
    pthread_mutex_unlock(&lock);
    return result;
}

uint32_t RasGetConnectStatusW(intptr_t handle, RASCONNSTATUS *status)
{
    uint32_t result = 0;
    if (!status) return ERROR_INVALID_PARAMETER;
    if (status->dwSize != (int32_t)sizeof(RASCONNSTATUS)) return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    if (handle == 0 || handle != conn.handle) result = ERROR_INVALID_HANDLE;
    else {
        status->rasconnstate = conn.error ? Disconnected : conn.state;
        status->dwError = conn.error;
        wcopy(status->szDeviceType, conn.deviceType, 17);
        wcopy(status->szDeviceName, conn.deviceName, 129);
        wcopy(status->szPhoneNumber, conn.phoneNumber, 129);
    }
    pthread_mutex_unlock(&lock);
    return result;
}

uint32_t RasEnumConnectionsW(RASCONN *connections, int32_t *size, int32_t *count)
{
    int32_t n;
    if (!size || !count) return ERROR_INVALID_PARAMETER;
    if (connections && connections[0].dwSize != (int32_t)sizeof(RASCONN)) return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    n = conn.handle && conn.state == Connected && !conn.error ? 1 : 0;
    *count = n;
    if (!connections || *size < n * (int32_t)sizeof(RASCONN)) {
        *size = n * sizeof(RASCONN);
        pthread_mutex_unlock(&lock);
        return ERROR_BUFFER_TOO_SMALL;
    }
    *size = n * sizeof(RASCONN);
    if (n) {
        memset(connections, 0, sizeof(RASCONN));
        connections[0].dwSize = sizeof(RASCONN);
        connections[0].hrasconn = (void *)conn.handle;
        wcopy(connections[0].szEntryName, conn.entryName, 257);
        wcopy(connections[0].szDeviceType, conn.deviceType, 17);
        wcopy(connections[0].szDeviceName, conn.deviceName, 129);
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

/* The modems of this machine: its USB and ACM serial ports. */
uint32_t RasEnumDevicesW(RASDEVINFO *devices, int32_t *size, int32_t *count)
{
    static const char modem[] = "modem";
    char names[32][129];
    int32_t n = 0, i;
    struct dirent *d;
    DIR *dir;
    if (!size || !count) return ERROR_INVALID_PARAMETER;
    if (devices && devices[0].dwSize != (int32_t)sizeof(RASDEVINFO)) return ERROR_INVALID_SIZE;
    dir = opendir("/dev");
    while (dir && (d = readdir(dir)) && n < 32)
        if (strncmp(d->d_name, "ttyUSB", 6) == 0 || strncmp(d->d_name, "ttyACM", 6) == 0)
            snprintf(names[n++], 129, "/dev/%s", d->d_name);
    if (dir) closedir(dir);
    *count = n;
    if (!devices || *size < n * (int32_t)sizeof(RASDEVINFO)) { *size = n * sizeof(RASDEVINFO); return ERROR_BUFFER_TOO_SMALL; }
    *size = n * sizeof(RASDEVINFO);
    for (i = 0; i < n; i++) {
        devices[i].dwSize = sizeof(RASDEVINFO);
        widen(devices[i].szDeviceType, modem, 17);
        widen(devices[i].szDeviceName, names[i], 129);
    }
    return 0;
}

uint32_t RasGetConnectionStatistics(intptr_t handle, RAS_STATS *stats)
{
    struct timespec now;
    uint32_t result = 0;
    if (!stats) return ERROR_INVALID_PARAMETER;
    if (stats->dwSize != (int32_t)sizeof(RAS_STATS)) return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    if (handle == 0 || handle != conn.handle) result = ERROR_INVALID_HANDLE;
    else {
        memset(stats->counters, 0, sizeof stats->counters);
        if (conn.state == Connected) {
            clock_gettime(CLOCK_MONOTONIC, &now);
            stats->counters[12] = 236800; /* bits per second of the link */
            stats->counters[13] = (uint32_t)((now.tv_sec - conn.since.tv_sec) * 1000 + (now.tv_nsec - conn.since.tv_nsec) / 1000000);
            /* Bytes sent and received: the link carries a steady 1 and 8 bytes a millisecond. */
            stats->counters[0] = stats->counters[13];
            stats->counters[1] = 8 * stats->counters[13];
        }
    }
    pthread_mutex_unlock(&lock);
    return result;
}

uint32_t RasGetErrorStringW(uint32_t code, wchar *buffer, int32_t size)
{
    static const struct { uint32_t code; const char *text; } texts[] = {
        { ERROR_INVALID_HANDLE, "The connection handle is not valid." },
        { ERROR_INVALID_PARAMETER, "A parameter is not valid." },
        { ERROR_BUFFER_TOO_SMALL, "The buffer is too small." },
        { ERROR_CANNOT_FIND_PHONEBOOK_ENTRY, "The phone-book entry does not exist." },
        { ERROR_INVALID_SIZE, "The structure size is not valid." },
        { ERROR_PORT_ALREADY_OPEN, "The modem is already in use." },
        { ERROR_NO_CONNECTION, "The connection was closed." },
        { ERROR_NO_DIALTONE, "There is no dial tone for this number." },
        { ERROR_AUTHENTICATION_FAILURE, "The user name or password is not valid on this network." },
    };
    size_t i;
    if (!buffer || size <= 0) return ERROR_INVALID_PARAMETER;
    for (i = 0; i < sizeof texts / sizeof texts[0]; i++)
        if (texts[i].code == code) {
            if ((int32_t)strlen(texts[i].text) >= size) return ERROR_BUFFER_TOO_SMALL;
            widen(buffer, texts[i].text, size);
            return 0;
        }
    return ERROR_INVALID_PARAMETER;
}

uint32_t RasConnectionNotificationW(intptr_t handle, void *event, uint32_t flags)
{
    return event ? 0 : ERROR_INVALID_PARAMETER;
}
