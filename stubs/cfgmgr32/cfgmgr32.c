/*
 * Stand-in for Windows' cfgmgr32.dll (the Plug and Play configuration manager) and for the one
 * setupapi.dll entry point that 015's DevicesHelper calls, for running the Dashboard under Mono on
 * Linux: the device tree (locate the root, first child, next sibling, instance id, status and
 * problem, registry properties, the PortName value of a node's hardware key) and whether device
 * installations are pending (CMP_WaitNoPendingInstallEvents).
 * The tree is read from the file that CFGMGR32_DEVICES names, again at each CM_Locate_DevNode (a
 * walk of the tree starts there), so that a device is plugged in or out by editing the file. One
 * node a line, fields separated by '|':
 *   instance id|parent instance id|status|problem|Class|DeviceDesc|FriendlyName|Mfg|Driver|PortName
 * The parent is the root (HTREE\ROOT\0) when empty or unknown; status holds the DN_ flags (e.g.
 * 0x0180200A, started with its driver), problem a CM_PROB_ number; an empty property is absent.
 * A line "pending" means device installations are pending. Empty lines and lines starting with
 * '#' are skipped. Without the variable the tree holds the root alone.
 * Strings are UTF-16 (uint16_t), as the declarations marshal them.
 * Built by DORLATO.Dashboard.Library's project into libcfgmgr32.so, mapped from cfgmgr32.dll and setupapi.dll
 * by DORLATO.Dashboard.Library.dll.config.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include <unistd.h>

typedef uint16_t wchar;

#define CR_SUCCESS 0x00
#define CR_INVALID_POINTER 0x03
#define CR_INVALID_DEVNODE 0x05
#define CR_NO_SUCH_DEVNODE 0x0D
#define CR_BUFFER_SMALL 0x1A
#define CR_NO_SUCH_VALUE 0x25
#define REG_SZ 1
#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102
#define DN_ROOT 0x0180200A
#define MAX_NODES 256
#define FIELDS 10
#define FIELD_SIZE 256

enum { F_ID, F_PARENT, F_STATUS, F_PROBLEM, F_CLASS, F_DESC, F_FRIENDLY, F_MFG, F_DRIVER, F_PORT };

typedef struct { char f[FIELDS][FIELD_SIZE]; int parent; } node;

static node nodes[MAX_NODES];
static int count;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* The registry properties read, by their CM_DRP_ number. */
static int property_field(uint32_t property)
{
    switch (property) {
    case 0x01: return F_DESC;
    case 0x08: return F_CLASS;
    case 0x0A: return F_DRIVER;
    case 0x0C: return F_MFG;
    case 0x0D: return F_FRIENDLY;
    default: return -1;
    }
}

static int find(const char *id)
{
    for (int i = 0; i < count; i++)
        if (strcasecmp(nodes[i].f[F_ID], id) == 0) return i;
    return -1;
}

/* Reads the description; node 0 is the root, each node's handle is its index + 1. */
static void load(void)
{
    count = 1;
    memset(&nodes[0], 0, sizeof(node));
    strcpy(nodes[0].f[F_ID], "HTREE\\ROOT\\0");
    sprintf(nodes[0].f[F_STATUS], "%u", DN_ROOT);
    nodes[0].parent = -1;
    const char *path = getenv("CFGMGR32_DEVICES");
    FILE *file = path ? fopen(path, "r") : NULL;
    if (!file) return;
    char line[FIELDS * FIELD_SIZE];
    while (count < MAX_NODES && fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        if (!line[0] || line[0] == '#') continue;
        if (strcmp(line, "pending") == 0) continue;
        node *n = &nodes[count++];
        memset(n, 0, sizeof(node));
        char *p = line;
        for (int i = 0; i < FIELDS && p; i++) {
            char *end = strchr(p, '|');
            if (end) *end = 0;
            snprintf(n->f[i], FIELD_SIZE, "%s", p);
            p = end ? end + 1 : NULL;
        }
    }
    fclose(file);
    for (int i = 1; i < count; i++) {
        int parent = nodes[i].f[F_PARENT][0] ? find(nodes[i].f[F_PARENT]) : 0;
        nodes[i].parent = parent < 0 || parent == i ? 0 : parent;
    }
}

static int index_of(uint32_t handle) { return handle >= 1 && handle <= (uint32_t)count ? (int)handle - 1 : -1; }

/* The node after 'from' whose parent is 'parent', as a handle; 0 when none. */
static uint32_t next_with_parent(int parent, int from)
{
    for (int i = from + 1; i < count; i++)
        if (nodes[i].parent == parent) return (uint32_t)i + 1;
    return 0;
}

/* Copies a value as UTF-16 into a buffer of *length bytes; CR_BUFFER_SMALL with the size needed. */
static uint32_t copy_value(const char *value, uint32_t *type, uint8_t *buffer, uint32_t *length)
{
    uint32_t needed = (uint32_t)(strlen(value) + 1) * sizeof(wchar);
    if (type) *type = REG_SZ;
    if (!buffer || *length < needed) { *length = needed; return CR_BUFFER_SMALL; }
    wchar *out = (wchar *)buffer;
    for (size_t i = 0; i <= strlen(value); i++) out[i] = (unsigned char)value[i];
    *length = needed;
    return CR_SUCCESS;
}

static void narrow(char *to, const wchar *from, size_t size)
{
    size_t i = 0;
    for (; from && from[i] && i + 1 < size; i++) to[i] = (char)from[i];
    to[i] = 0;
}

uint32_t CM_Locate_DevNodeW(uint32_t *devInst, const wchar *deviceId, uint32_t flags)
{
    (void)flags;
    if (!devInst) return CR_INVALID_POINTER;
    char id[FIELD_SIZE];
    narrow(id, deviceId, sizeof id);
    pthread_mutex_lock(&lock);
    load();
    int i = id[0] ? find(id) : 0;
    pthread_mutex_unlock(&lock);
    if (i < 0) return CR_NO_SUCH_DEVNODE;
    *devInst = (uint32_t)i + 1;
    return CR_SUCCESS;
}

uint32_t CM_Get_Child(uint32_t *child, uint32_t devInst, uint32_t flags)
{
    (void)flags;
    pthread_mutex_lock(&lock);
    int i = index_of(devInst);
    uint32_t found = i < 0 ? 0 : next_with_parent(i, 0);
    pthread_mutex_unlock(&lock);
    if (i < 0) return CR_INVALID_DEVNODE;
    if (!found) return CR_NO_SUCH_DEVNODE;
    *child = found;
    return CR_SUCCESS;
}

uint32_t CM_Get_Sibling(uint32_t *sibling, uint32_t devInst, uint32_t flags)
{
    (void)flags;
    pthread_mutex_lock(&lock);
    int i = index_of(devInst);
    uint32_t found = i <= 0 ? 0 : next_with_parent(nodes[i].parent, i);
    pthread_mutex_unlock(&lock);
    if (i < 0) return CR_INVALID_DEVNODE;
    if (!found) return CR_NO_SUCH_DEVNODE;
    *sibling = found;
    return CR_SUCCESS;
}

uint32_t CM_Get_Device_IDW(uint32_t devInst, wchar *buffer, uint32_t bufferLength, uint32_t flags)
{
    (void)flags;
    pthread_mutex_lock(&lock);
    int i = index_of(devInst);
    uint32_t result = CR_INVALID_DEVNODE;
    if (i >= 0) {
        size_t n = strlen(nodes[i].f[F_ID]);
        result = n + 1 > bufferLength ? CR_BUFFER_SMALL : CR_SUCCESS;
        for (size_t c = 0; c < n && c < bufferLength; c++) buffer[c] = (unsigned char)nodes[i].f[F_ID][c];
        if (result == CR_SUCCESS) buffer[n] = 0;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

uint32_t CM_Get_DevNode_Status(uint32_t *status, uint32_t *problem, uint32_t devInst, uint32_t flags)
{
    (void)flags;
    pthread_mutex_lock(&lock);
    int i = index_of(devInst);
    if (i >= 0) {
        *status = (uint32_t)strtoul(nodes[i].f[F_STATUS], NULL, 0);
        *problem = (uint32_t)strtoul(nodes[i].f[F_PROBLEM], NULL, 0);
    }
    pthread_mutex_unlock(&lock);
    return i < 0 ? CR_INVALID_DEVNODE : CR_SUCCESS;
}

static uint32_t get_field(uint32_t devInst, int field, uint32_t *type, uint8_t *buffer, uint32_t *length)
{
    if (!length) return CR_INVALID_POINTER;
    pthread_mutex_lock(&lock);
    int i = index_of(devInst);
    uint32_t result = CR_INVALID_DEVNODE;
    if (i >= 0 && (field < 0 || !nodes[i].f[field][0])) {
        *length = 0;
        result = CR_NO_SUCH_VALUE;
    } else if (i >= 0) {
        result = copy_value(nodes[i].f[field], type, buffer, length);
    }
    pthread_mutex_unlock(&lock);
    return result;
}

uint32_t CM_Get_DevNode_Registry_PropertyW(uint32_t devInst, uint32_t property, uint32_t *type, uint8_t *buffer, uint32_t *length, uint32_t flags)
{
    (void)flags;
    return get_field(devInst, property_field(property), type, buffer, length);
}

/* A value of the node's hardware key (Device Parameters): PortName only. */
uint32_t CM_Get_DevNode_Custom_PropertyW(uint32_t devInst, const wchar *name, uint32_t *type, uint8_t *buffer, uint32_t *length, uint32_t flags)
{
    (void)flags;
    char value[FIELD_SIZE];
    narrow(value, name, sizeof value);
    return get_field(devInst, strcasecmp(value, "PortName") == 0 ? F_PORT : -1, type, buffer, length);
}

/* Whether the description says that installations are pending; the tree read is left as it is. */
static int read_pending(void)
{
    const char *path = getenv("CFGMGR32_DEVICES");
    FILE *file = path ? fopen(path, "r") : NULL;
    char line[FIELDS * FIELD_SIZE];
    int found = 0;
    while (file && !found && fgets(line, sizeof line, file))
        found = strncmp(line, "pending", 7) == 0 && (line[7] == 0 || line[7] == '\r' || line[7] == '\n');
    if (file) fclose(file);
    return found;
}

/* Waits, reading the description again, until no installation is pending or the time is out. */
uint32_t CMP_WaitNoPendingInstallEvents(uint32_t timeout)
{
    for (uint32_t waited = 0;; waited += 100) {
        if (!read_pending()) return WAIT_OBJECT_0;
        if (waited >= timeout) return WAIT_TIMEOUT;
        usleep(100000);
    }
}
