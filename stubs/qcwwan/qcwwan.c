/*
 * Stand-in for the Gobi connection manager API (QCWWAN.dll of Gobi 1000, QCWWAN2K.dll of
 * Gobi 2000) on Linux: the Gobi plug-ins' DllImports reach it through a dllmap. It acts for one
 * device: open and close, a data session (start, stop, state, bearer), signal and serving
 * network, the SIM's ICCID, and it calls the callbacks the code registers, from a thread of its
 * own, when the session changes. Built with gcc by the Gobi plug-in projects.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

typedef uint32_t ULONG;
typedef uint16_t WORD;
typedef uint8_t BYTE;
typedef int8_t INT8;

/* The API's codes: its own below 1000, the modem's (QMI) ones offset by 1000. */
#define ERR_NONE 0
#define ERR_INVALID_ARG 4
#define ERR_BUFFER_SZ 5
#define ERR_NO_DEVICE 6
#define ERR_INVALID_DEVID 7
#define ERR_NO_CONNECTION 8
#define ERR_QMI_OUT_OF_CALL 1015
#define ERR_QMI_NO_EFFECT 1026

enum { SESSION_DISCONNECTED = 1, SESSION_CONNECTED = 2, SESSION_AUTHENTICATING = 4 };
enum { BEARER_HSDPA = 7 };
enum { END_REASON_NONE = 0, END_REASON_CLIENT = 2 };

typedef struct { char id[256]; char key[16]; } DeviceIdentifier;

typedef void (*SessionStateCallback)(ULONG state, ULONG sessionEndReason);
typedef void (*NewSmsCallback)(ULONG storageType, ULONG messageIndex);
typedef void (*DataCapabilitiesCallback)(BYTE count, BYTE *capabilities);
typedef void (*DataBearerCallback)(ULONG bearer);
typedef void (*RoamingIndicatorCallback)(ULONG roaming);
typedef void (*SignalStrengthCallback)(INT8 signalStrength, ULONG radioInterface);

static const char *DEVICE_ID = "Gobi 2000 HS-USB Network Adapter 9225";
static const char *DEVICE_KEY = "0123456789ABCDE";
static const char *ICCID = "8900100000000000002";
static const char *NETWORK_NAME = "Home Network";

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int open_device;
static ULONG session_state = SESSION_DISCONNECTED;
static ULONG session_id;
static ULONG last_session;
static SessionStateCallback on_session;
static DataBearerCallback on_bearer;
static DataCapabilitiesCallback on_capabilities;
static RoamingIndicatorCallback on_roaming;
static SignalStrengthCallback on_signal;
static NewSmsCallback on_sms;

struct change { ULONG state; ULONG reason; };
static struct change pending[16];
static int pending_count;

/* Tells the registered callbacks about the session changes queued so far, after the call that
 * made them has returned. */
static void *notify(void *unused)
{
    usleep(20000);
    pthread_mutex_lock(&lock);
    struct change changes[16];
    int count = pending_count;
    memcpy(changes, pending, sizeof(changes));
    pending_count = 0;
    SessionStateCallback session = on_session;
    DataBearerCallback bearer = on_bearer;
    pthread_mutex_unlock(&lock);
    for (int i = 0; i < count; i++) {
        if (session) session(changes[i].state, changes[i].reason);
        if (bearer && changes[i].state == SESSION_CONNECTED) bearer(BEARER_HSDPA);
    }
    return unused;
}

/* Called with the lock held. */
static void change_session(ULONG state, ULONG reason)
{
    pthread_t thread;
    session_state = state;
    if (pending_count < 16) {
        pending[pending_count].state = state;
        pending[pending_count].reason = reason;
        pending_count++;
    }
    if (pthread_create(&thread, NULL, notify, NULL) == 0) pthread_detach(thread);
}

ULONG QCWWAN2kEnumerateDevices(ULONG *devicesSize, DeviceIdentifier *devices)
{
    if (*devicesSize < 1) return ERR_BUFFER_SZ;
    memset(devices, 0, sizeof(DeviceIdentifier));
    strncpy(devices[0].id, DEVICE_ID, sizeof(devices[0].id) - 1);
    strncpy(devices[0].key, DEVICE_KEY, sizeof(devices[0].key) - 1);
    *devicesSize = 1;
    return ERR_NONE;
}

ULONG QCWWAN2kConnect(const char *deviceId, const char *deviceKey)
{
    if (deviceId == NULL || strcmp(deviceId, DEVICE_ID) != 0) return ERR_INVALID_DEVID;
    if (deviceKey != NULL && deviceKey[0] != '\0' && strcmp(deviceKey, DEVICE_KEY) != 0) return ERR_INVALID_DEVID;
    pthread_mutex_lock(&lock);
    open_device = 1;
    pthread_mutex_unlock(&lock);
    return ERR_NONE;
}

/* The Gobi 1000 form: the one device there is. */
ULONG QCWWANConnect(void)
{
    return QCWWAN2kConnect(DEVICE_ID, NULL);
}

ULONG QCWWANGetConnectedDeviceID(int size, char *deviceId)
{
    if (!open_device) return ERR_NO_CONNECTION;
    if (size <= (int)strlen(DEVICE_ID)) return ERR_BUFFER_SZ;
    strcpy(deviceId, DEVICE_ID);
    return ERR_NONE;
}

ULONG QCWWANDisconnect(void)
{
    pthread_mutex_lock(&lock);
    if (!open_device) {
        pthread_mutex_unlock(&lock);
        return ERR_NO_CONNECTION;
    }
    open_device = 0;
    if (session_state != SESSION_DISCONNECTED) change_session(SESSION_DISCONNECTED, END_REASON_CLIENT);
    on_session = NULL; on_bearer = NULL; on_capabilities = NULL; on_roaming = NULL; on_signal = NULL; on_sms = NULL;
    pthread_mutex_unlock(&lock);
    return ERR_NONE;
}

ULONG GetSignalStrength(INT8 *signalStrength, ULONG *radioInterface)
{
    if (!open_device) return ERR_NO_CONNECTION;
    *signalStrength = -67;
    *radioInterface = 5; /* UMTS */
    return ERR_NONE;
}

ULONG GetServingNetwork(ULONG *registrationState, ULONG *csDomain, ULONG *psDomain, ULONG *ran,
                        BYTE *radioInterfacesSize, BYTE *radioInterfaces, ULONG *roaming,
                        WORD *mcc, WORD *mnc, BYTE nameSize, char *name)
{
    if (!open_device) return ERR_NO_CONNECTION;
    if (*radioInterfacesSize < 1 || nameSize <= strlen(NETWORK_NAME)) return ERR_BUFFER_SZ;
    *registrationState = 1; /* registered */
    *csDomain = 1;
    *psDomain = 1;
    *ran = 2; /* UMTS */
    *radioInterfacesSize = 1;
    radioInterfaces[0] = 5;
    *roaming = 1; /* home */
    *mcc = 1;
    *mnc = 1;
    strcpy(name, NETWORK_NAME);
    return ERR_NONE;
}

ULONG GetDataBearerTechnology(ULONG *bearer)
{
    if (!open_device) return ERR_NO_CONNECTION;
    if (session_state != SESSION_CONNECTED) return ERR_QMI_OUT_OF_CALL;
    *bearer = BEARER_HSDPA;
    return ERR_NONE;
}

#define SETTER(name, type, field) \
    ULONG name(type callback) \
    { \
        if (!open_device) return ERR_NO_CONNECTION; \
        pthread_mutex_lock(&lock); \
        field = callback; \
        pthread_mutex_unlock(&lock); \
        return ERR_NONE; \
    }

SETTER(SetSessionStateCallback, SessionStateCallback, on_session)
SETTER(SetNewSMSCallback, NewSmsCallback, on_sms)
SETTER(SetDataCapabilitiesCallback, DataCapabilitiesCallback, on_capabilities)
SETTER(SetDataBearerCallback, DataBearerCallback, on_bearer)
SETTER(SetRoamingIndicatorCallback, RoamingIndicatorCallback, on_roaming)

ULONG SetSignalStrengthCallback(SignalStrengthCallback callback, BYTE thresholdsSize, INT8 *thresholds)
{
    if (!open_device) return ERR_NO_CONNECTION;
    if (thresholdsSize > 5 || (thresholdsSize > 0 && thresholds == NULL)) return ERR_INVALID_ARG;
    pthread_mutex_lock(&lock);
    on_signal = callback;
    pthread_mutex_unlock(&lock);
    return ERR_NONE;
}

/* Sets the session up before it returns, as the API does; the callbacks hear of it afterwards. */
ULONG StartDataSession2(ULONG *technology, ULONG *primaryDns, ULONG *secondaryDns,
                        ULONG *primaryNbns, ULONG *secondaryNbns, const char *accessPointName,
                        ULONG *ipAddress, ULONG *authentication, const char *userName,
                        const char *password, ULONG *sessionId, ULONG *failureReason)
{
    *failureReason = 0;
    if (!open_device) return ERR_NO_CONNECTION;
    if (technology == NULL || (*technology != 1 && *technology != 2)) return ERR_INVALID_ARG;
    pthread_mutex_lock(&lock);
    if (session_state == SESSION_CONNECTED) {
        pthread_mutex_unlock(&lock);
        return ERR_QMI_NO_EFFECT;
    }
    if (accessPointName == NULL || accessPointName[0] == '\0') {
        *failureReason = 1; /* unspecified: the network refused the context */
        pthread_mutex_unlock(&lock);
        return ERR_QMI_OUT_OF_CALL;
    }
    change_session(SESSION_AUTHENTICATING, END_REASON_NONE);
    session_id = ++last_session;
    *sessionId = session_id;
    if (ipAddress) *ipAddress = (10u << 24) | (64u << 16) | (0u << 8) | 2u;
    change_session(SESSION_CONNECTED, END_REASON_NONE);
    pthread_mutex_unlock(&lock);
    return ERR_NONE;
}

ULONG GetSessionState(ULONG *state)
{
    if (!open_device) return ERR_NO_CONNECTION;
    *state = session_state;
    return ERR_NONE;
}

ULONG StopDataSession(ULONG id)
{
    if (!open_device) return ERR_NO_CONNECTION;
    pthread_mutex_lock(&lock);
    if (session_state == SESSION_DISCONNECTED) {
        pthread_mutex_unlock(&lock);
        return ERR_QMI_OUT_OF_CALL;
    }
    if (id != session_id) {
        pthread_mutex_unlock(&lock);
        return ERR_INVALID_ARG;
    }
    change_session(SESSION_DISCONNECTED, END_REASON_CLIENT);
    pthread_mutex_unlock(&lock);
    return ERR_NONE;
}

ULONG UIMGetICCID(BYTE size, char *iccid)
{
    if (!open_device) return ERR_NO_CONNECTION;
    if (size <= strlen(ICCID)) return ERR_BUFFER_SZ;
    strcpy(iccid, ICCID);
    return ERR_NONE;
}
