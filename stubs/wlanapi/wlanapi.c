/*
 * Stand-in for Windows' wlanapi.dll (WLAN AutoConfig), for running the Dashboard under Mono on
 * Linux: one wireless interface, the networks it is told to offer, and a profile store (the
 * profile XML kept as given), for the entry points that 014's NativeWlanApi declares and the
 * Wi-Fi helper calls: handles, interfaces, scan, available networks, current connection, connect,
 * disconnect, profiles (set, get, list, delete, position), notifications, reason texts, memory.
 * The networks: WLANAPI_NETWORKS, read at each scan, as "ssid,authentication,encryption,key,signal"
 * items separated by ';', authentication and encryption named as in profile XML (open, WPA2PSK,
 * none, AES...). A connection succeeds when the profile's SSID is offered and its authentication,
 * encryption and key (keyMaterial) are the network's. Notifications (ACM scan complete, connection
 * complete or failed, disconnected) come from a thread of its own, as Windows sends them.
 * The interface's description is WLANAPI_INTERFACE when set: the name of an interface of the
 * machine, whose adapter (addresses, physical address, routes) the Wi-Fi connection then has;
 * else "Stand-in Wi-Fi adapter", which names none.
 * Strings are UTF-16 (uint16_t), as the declarations marshal them.
 * Built by DORLATO.Dashboard.Interop's project into libwlanapi.so, mapped by DORLATO.Dashboard.Interop.dll.config
 * from both spellings, wlanapi.dll and Wlanapi.dll.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <pthread.h>

typedef uint16_t wchar;

#define ERROR_INVALID_PARAMETER 87
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_FOUND 1168
#define ERROR_ALREADY_EXISTS 183
#define MAX_NETWORKS 16
#define MAX_PROFILES 32
#define SOURCE_ACM 8
#define ACM_SCAN_COMPLETE 7
#define ACM_CONNECTION_COMPLETE 10
#define ACM_CONNECTION_ATTEMPT_FAIL 11
#define ACM_DISCONNECTED 21
#define STATE_CONNECTED 1
#define STATE_DISCONNECTED 4

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct { uint32_t length; uint8_t ssid[32]; } DOT11_SSID;

typedef struct { GUID guid; wchar description[256]; int32_t state; } WLAN_INTERFACE_INFO;
typedef struct { uint32_t count, index; WLAN_INTERFACE_INFO items[1]; } WLAN_INTERFACE_INFO_LIST;

typedef struct {
    wchar profileName[256];
    DOT11_SSID ssid;
    int32_t bssType;
    uint32_t numberOfBssids;
    int32_t connectable;
    uint32_t notConnectableReason, numberOfPhyTypes;
    int32_t phyTypes[8];
    int32_t morePhyTypes;
    uint32_t signalQuality;
    int32_t securityEnabled, authAlgorithm, cipherAlgorithm;
    uint32_t flags, reserved;
} WLAN_AVAILABLE_NETWORK;

typedef struct { wchar name[256]; uint32_t flags; } WLAN_PROFILE_INFO;

typedef struct {
    int32_t state, mode;
    wchar profileName[256];
    DOT11_SSID ssid;
    int32_t bssType;
    uint8_t bssid[6];
    int32_t phyType;
    uint32_t phyIndex, signalQuality, rxRate, txRate;
    int32_t securityEnabled, oneXEnabled, authAlgorithm, cipherAlgorithm;
} WLAN_CONNECTION_ATTRIBUTES;

typedef struct { int32_t mode; const wchar *profile; void *ssid, *bssids; int32_t bssType; uint32_t flags; } WLAN_CONNECTION_PARAMETERS;

typedef struct { uint32_t source, code; GUID guid; uint32_t dataSize; void *data; } WLAN_NOTIFICATION_DATA;
typedef void (*WLAN_NOTIFICATION_CALLBACK)(WLAN_NOTIFICATION_DATA *data, void *context);

typedef struct { char ssid[33], auth[16], cipher[16], key[64]; int signal; } network;
typedef struct { wchar name[256]; wchar *xml; } profile;

static const GUID interfaceGuid = { 0x5ca1ab1e, 0x14, 0x2026, { 0xd0, 0x41, 0xa7, 0x0, 0x0, 0x0, 0x0, 0x1 } };
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static network networks[MAX_NETWORKS];
static int networkCount;
static profile profiles[MAX_PROFILES];
static int profileCount;
static int connected = -1; /* the network connected to, and its profile */
static wchar connectedProfile[256];
static WLAN_NOTIFICATION_CALLBACK callback;
static void *callbackContext;
static intptr_t openHandles;

static size_t wlen(const wchar *s) { size_t n = 0; while (s[n]) n++; return n; }
static void wcopy(wchar *to, const wchar *from, size_t size)
{
    size_t n = wlen(from);
    if (n >= size) n = size - 1;
    memcpy(to, from, n * sizeof(wchar));
    to[n] = 0;
}
static void widen(wchar *to, const char *from, size_t size)
{
    size_t n = 0;
    while (from[n] && n < size - 1) { to[n] = (unsigned char)from[n]; n++; }
    to[n] = 0;
}
static int wequal(const wchar *a, const wchar *b) { while (*a && *a == *b) { a++; b++; } return *a == *b; }

/* The text of the first <tag>…</tag> after `after` (or from the start), narrowed to ASCII. */
static int element(const wchar *xml, const char *after, const char *tag, char *value, size_t size)
{
    char text[8192], open[40], close[40];
    const char *start = text, *end;
    size_t n = 0;
    while (xml[n] && n < sizeof text - 1) { text[n] = (char)xml[n]; n++; }
    text[n] = 0;
    if (after && !(start = strstr(text, after))) return 0;
    snprintf(open, sizeof open, "<%s>", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    if (!(start = strstr(start, open)) || !(end = strstr(start, close))) return 0;
    start += strlen(open);
    n = (size_t)(end - start) < size - 1 ? (size_t)(end - start) : size - 1;
    memcpy(value, start, n);
    value[n] = 0;
    return 1;
}

static void read_networks(void)
{
    const char *list = getenv("WLANAPI_NETWORKS");
    char copy[2048], *item, *save;
    networkCount = 0;
    if (!list) return;
    snprintf(copy, sizeof copy, "%s", list);
    for (item = strtok_r(copy, ";", &save); item && networkCount < MAX_NETWORKS; item = strtok_r(NULL, ";", &save)) {
        network *n = &networks[networkCount];
        memset(n, 0, sizeof *n);
        if (sscanf(item, "%32[^,],%15[^,],%15[^,],%63[^,],%d", n->ssid, n->auth, n->cipher, n->key, &n->signal) == 5
            || sscanf(item, "%32[^,],%15[^,],%15[^,],,%d", n->ssid, n->auth, n->cipher, &n->signal) == 4)
            networkCount++;
    }
}

static int dot11_auth(const char *auth)
{
    static const char *names[] = { "open", "shared", "WPA", "WPAPSK", "", "WPA2", "WPA2PSK" };
    int i;
    for (i = 0; i < 7; i++) if (strcmp(auth, names[i]) == 0) return i + 1;
    return 1;
}

static int dot11_cipher(const char *cipher)
{
    if (strcmp(cipher, "WEP40") == 0) return 1;
    if (strcmp(cipher, "TKIP") == 0) return 2;
    if (strcmp(cipher, "AES") == 0) return 4;
    if (strcmp(cipher, "WEP104") == 0) return 5;
    if (strcmp(cipher, "WEP") == 0) return 0x101;
    return 0;
}

static int find_profile(const wchar *name)
{
    int i;
    for (i = 0; name && i < profileCount; i++) if (wequal(profiles[i].name, name)) return i;
    return -1;
}

static int find_network(const char *ssid)
{
    int i;
    for (i = 0; i < networkCount; i++) if (strcmp(networks[i].ssid, ssid) == 0) return i;
    return -1;
}

static int valid(void *handle, const GUID *guid) { return handle && openHandles && (!guid || memcmp(guid, &interfaceGuid, sizeof(GUID)) == 0); }

static void *notify_thread(void *arg)
{
    WLAN_NOTIFICATION_DATA data;
    WLAN_NOTIFICATION_CALLBACK target;
    void *context;
    memset(&data, 0, sizeof data);
    data.source = SOURCE_ACM;
    data.code = (uint32_t)(intptr_t)arg;
    data.guid = interfaceGuid;
    pthread_mutex_lock(&lock);
    target = callback;
    context = callbackContext;
    pthread_mutex_unlock(&lock);
    if (target) target(&data, context);
    return NULL;
}

static void notify(uint32_t code)
{
    pthread_t thread;
    if (pthread_create(&thread, NULL, notify_thread, (void *)(intptr_t)code) == 0) pthread_detach(thread);
}

static void *copy_out(const void *data, size_t size) { void *p = malloc(size); memcpy(p, data, size); return p; }

uint32_t WlanOpenHandle(uint32_t clientVersion, void *reserved, uint32_t *negotiated, void **handle)
{
    if (!negotiated || !handle || clientVersion < 1 || clientVersion > 2) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    *negotiated = clientVersion;
    *handle = (void *)(++openHandles);
    pthread_mutex_unlock(&lock);
    return 0;
}

uint32_t WlanCloseHandle(void *handle, void *reserved)
{
    if (!valid(handle, NULL)) return ERROR_INVALID_HANDLE;
    return 0;
}

void WlanFreeMemory(void *memory) { free(memory); }

uint32_t WlanEnumInterfaces(void *handle, void *reserved, WLAN_INTERFACE_INFO_LIST **list)
{
    WLAN_INTERFACE_INFO_LIST result;
    if (!valid(handle, NULL) || !list) return ERROR_INVALID_PARAMETER;
    memset(&result, 0, sizeof result);
    result.count = 1;
    result.items[0].guid = interfaceGuid;
    widen(result.items[0].description, getenv("WLANAPI_INTERFACE") ? getenv("WLANAPI_INTERFACE") : "Stand-in Wi-Fi adapter", 256);
    pthread_mutex_lock(&lock);
    result.items[0].state = connected >= 0 ? STATE_CONNECTED : STATE_DISCONNECTED;
    pthread_mutex_unlock(&lock);
    *list = copy_out(&result, sizeof result);
    return 0;
}

uint32_t WlanScan(void *handle, const GUID *guid, void *ssid, void *ie, void *reserved)
{
    if (!valid(handle, guid)) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    read_networks();
    pthread_mutex_unlock(&lock);
    notify(ACM_SCAN_COMPLETE);
    return 0;
}

uint32_t WlanGetAvailableNetworkList(void *handle, const GUID *guid, uint32_t flags, void *reserved, void **list)
{
    char ssid[33];
    int i, j;
    uint32_t *header;
    WLAN_AVAILABLE_NETWORK *items;
    if (!valid(handle, guid) || !list) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    header = calloc(1, 8 + (networkCount ? networkCount : 1) * sizeof(WLAN_AVAILABLE_NETWORK));
    items = (WLAN_AVAILABLE_NETWORK *)(header + 2);
    header[0] = networkCount;
    for (i = 0; i < networkCount; i++) {
        network *n = &networks[i];
        items[i].ssid.length = strlen(n->ssid);
        memcpy(items[i].ssid.ssid, n->ssid, items[i].ssid.length);
        items[i].bssType = 1;
        items[i].numberOfBssids = 1;
        items[i].connectable = 1;
        items[i].numberOfPhyTypes = 1;
        items[i].phyTypes[0] = 7; /* ERP */
        items[i].signalQuality = n->signal;
        items[i].securityEnabled = strcmp(n->auth, "open") != 0;
        items[i].authAlgorithm = dot11_auth(n->auth);
        items[i].cipherAlgorithm = dot11_cipher(n->cipher);
        /* The network's profile, when one holds its SSID. */
        for (j = 0; j < profileCount; j++)
            if (element(profiles[j].xml, "<SSID>", "name", ssid, sizeof ssid) && strcmp(ssid, n->ssid) == 0) {
                wcopy(items[i].profileName, profiles[j].name, 256);
                items[i].flags = 2; /* has profile */
                if (i == connected) items[i].flags |= 1;
                break;
            }
    }
    pthread_mutex_unlock(&lock);
    *list = header;
    return 0;
}

uint32_t WlanQueryInterface(void *handle, const GUID *guid, uint32_t opCode, void *reserved, uint32_t *size, void **data, void *valueType)
{
    WLAN_CONNECTION_ATTRIBUTES attributes;
    network *n;
    if (!valid(handle, guid) || !size || !data) return ERROR_INVALID_PARAMETER;
    if (opCode != 7) return ERROR_INVALID_PARAMETER; /* only the current connection */
    pthread_mutex_lock(&lock);
    if (connected < 0) { pthread_mutex_unlock(&lock); return 0x80342002; /* not connected */ }
    n = &networks[connected];
    memset(&attributes, 0, sizeof attributes);
    attributes.state = STATE_CONNECTED;
    wcopy(attributes.profileName, connectedProfile, 256);
    attributes.ssid.length = strlen(n->ssid);
    memcpy(attributes.ssid.ssid, n->ssid, attributes.ssid.length);
    attributes.bssType = 1;
    attributes.bssid[0] = 0x02; /* a locally administered address, one per network */
    attributes.bssid[5] = (uint8_t)(connected + 1);
    attributes.phyType = 7;
    attributes.signalQuality = n->signal;
    attributes.rxRate = attributes.txRate = 54000;
    attributes.securityEnabled = strcmp(n->auth, "open") != 0;
    attributes.authAlgorithm = dot11_auth(n->auth);
    attributes.cipherAlgorithm = dot11_cipher(n->cipher);
    pthread_mutex_unlock(&lock);
    *size = sizeof attributes;
    *data = copy_out(&attributes, sizeof attributes);
    return 0;
}

uint32_t WlanConnect(void *handle, const GUID *guid, const WLAN_CONNECTION_PARAMETERS *parameters, void *reserved)
{
    char ssid[33], auth[16], cipher[16], key[64];
    int p, n, ok;
    if (!valid(handle, guid) || !parameters || !parameters->profile) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    p = find_profile(parameters->profile);
    if (p < 0) { pthread_mutex_unlock(&lock); return ERROR_NOT_FOUND; }
    key[0] = 0;
    element(profiles[p].xml, NULL, "keyMaterial", key, sizeof key);
    ok = element(profiles[p].xml, "<SSID>", "name", ssid, sizeof ssid)
        && element(profiles[p].xml, NULL, "authentication", auth, sizeof auth)
        && element(profiles[p].xml, NULL, "encryption", cipher, sizeof cipher);
    n = ok ? find_network(ssid) : -1;
    ok = n >= 0 && strcmp(auth, networks[n].auth) == 0 && strcmp(cipher, networks[n].cipher) == 0
        && (strcmp(networks[n].auth, "open") == 0 || strcmp(key, networks[n].key) == 0);
    if (ok) { connected = n; wcopy(connectedProfile, profiles[p].name, 256); }
    pthread_mutex_unlock(&lock);
    notify(ok ? ACM_CONNECTION_COMPLETE : ACM_CONNECTION_ATTEMPT_FAIL);
    return 0;
}

uint32_t WlanDisconnect(void *handle, const GUID *guid, void *reserved)
{
    int was;
    if (!valid(handle, guid)) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    was = connected;
    connected = -1;
    pthread_mutex_unlock(&lock);
    if (was >= 0) notify(ACM_DISCONNECTED);
    return 0;
}

uint32_t WlanGetProfileList(void *handle, const GUID *guid, void *reserved, void **list)
{
    uint32_t *header;
    WLAN_PROFILE_INFO *items;
    int i;
    if (!valid(handle, guid) || !list) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    header = calloc(1, 8 + (profileCount ? profileCount : 1) * sizeof(WLAN_PROFILE_INFO));
    items = (WLAN_PROFILE_INFO *)(header + 2);
    header[0] = profileCount;
    for (i = 0; i < profileCount; i++) wcopy(items[i].name, profiles[i].name, 256);
    pthread_mutex_unlock(&lock);
    *list = header;
    return 0;
}

uint32_t WlanGetProfile(void *handle, const GUID *guid, const wchar *name, void *reserved, wchar **xml, uint32_t *flags, uint32_t *access)
{
    int p;
    if (!valid(handle, guid) || !name || !xml) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    p = find_profile(name);
    if (p >= 0) {
        *xml = copy_out(profiles[p].xml, (wlen(profiles[p].xml) + 1) * sizeof(wchar));
        if (flags) *flags = 0;
        if (access) *access = 0x00070023; /* write access */
    }
    pthread_mutex_unlock(&lock);
    return p >= 0 ? 0 : ERROR_NOT_FOUND;
}

uint32_t WlanSetProfile(void *handle, const GUID *guid, uint32_t flags, const wchar *xml, const wchar *security, int overwrite, void *reserved, uint32_t *reason)
{
    wchar name[256];
    char text[256];
    int p;
    uint32_t result = 0;
    if (reason) *reason = 0;
    if (!valid(handle, guid) || !xml) return ERROR_INVALID_PARAMETER;
    /* The profile's name and SSID are the ones its XML holds. */
    if (!element(xml, NULL, "name", text, sizeof text) || !element(xml, "<SSID>", "name", (char[33]){ 0 }, 33)) {
        if (reason) *reason = 0x80000; /* invalid profile */
        return 1206; /* ERROR_BAD_PROFILE */
    }
    widen(name, text, 256);
    pthread_mutex_lock(&lock);
    p = find_profile(name);
    if (p >= 0 && !overwrite) result = ERROR_ALREADY_EXISTS;
    else if (p < 0 && profileCount >= MAX_PROFILES) result = ERROR_INVALID_PARAMETER;
    else {
        if (p < 0) p = profileCount++;
        else free(profiles[p].xml);
        wcopy(profiles[p].name, name, 256);
        profiles[p].xml = copy_out(xml, (wlen(xml) + 1) * sizeof(wchar));
    }
    pthread_mutex_unlock(&lock);
    return result;
}

uint32_t WlanDeleteProfile(void *handle, const GUID *guid, const wchar *name, void *reserved)
{
    int p;
    if (!valid(handle, guid) || !name) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    p = find_profile(name);
    if (p >= 0) {
        free(profiles[p].xml);
        memmove(&profiles[p], &profiles[p + 1], (profileCount - p - 1) * sizeof(profile));
        profileCount--;
    }
    pthread_mutex_unlock(&lock);
    return p >= 0 ? 0 : ERROR_NOT_FOUND;
}

uint32_t WlanSetProfilePosition(void *handle, const GUID *guid, const wchar *name, int32_t position, void *reserved)
{
    profile moved;
    int p;
    if (!valid(handle, guid) || !name) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    p = find_profile(name);
    if (p >= 0 && position >= 0 && position < profileCount) {
        moved = profiles[p];
        memmove(&profiles[p], &profiles[p + 1], (profileCount - p - 1) * sizeof(profile));
        memmove(&profiles[position + 1], &profiles[position], (profileCount - 1 - position) * sizeof(profile));
        profiles[position] = moved;
    }
    pthread_mutex_unlock(&lock);
    return p < 0 ? ERROR_NOT_FOUND : position < 0 || position >= profileCount ? ERROR_INVALID_PARAMETER : 0;
}

uint32_t WlanRegisterNotification(void *handle, uint32_t source, int ignoreDuplicate, WLAN_NOTIFICATION_CALLBACK target, void *context, void *reserved, uint32_t *previous)
{
    if (!valid(handle, NULL)) return ERROR_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    if (previous) *previous = callback ? SOURCE_ACM : 0;
    callback = (source & SOURCE_ACM) ? target : NULL;
    callbackContext = context;
    pthread_mutex_unlock(&lock);
    return 0;
}

uint32_t WlanReasonCodeToString(uint32_t code, int32_t size, wchar *buffer, void *reserved)
{
    char text[96];
    if (!buffer || size <= 0) return ERROR_INVALID_PARAMETER;
    if (code == 0) snprintf(text, sizeof text, "The operation was successful.");
    else if (code == 0x80000) snprintf(text, sizeof text, "The profile is not valid.");
    else snprintf(text, sizeof text, "Reason %u.", code);
    widen(buffer, text, size);
    return 0;
}
