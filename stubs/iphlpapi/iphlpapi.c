/*
 * Stand-in for Windows' iphlpapi.dll (IP Helper), for running the Dashboard under Mono on Linux.
 * It keeps a route table, seeded from this machine's /proc/net/route, and serves the entry points
 * that 014's NativeIpHelper declares for routes: the IPv4 table (GetIpForwardTable, Create/Set/
 * DeleteIpForwardEntry, GetBestRoute), the IPv4+IPv6 table (GetIpForwardTable2, FreeMibTable,
 * Create/Set/DeleteIpForwardEntry2) and GetIpInterfaceEntry (the interface metric that Windows
 * derives from the link speed). The machine's own routes are not changed. When
 * IPHLPAPI_ROUTE_TABLE names a file, the table lives there (locked while used), so that programs
 * using this stand-in (the client and the admin-service stand-in) share it; otherwise it lives in
 * memory. NotifyRouteChange answers ERROR_IO_PENDING and never signals (a .so cannot set Mono's
 * events). GetIfEntry and GetIfEntry2 give an interface's counters from /sys/class/net.
 * Built by DORLATO.Dashboard.Interop's project into libiphlpapi.so, mapped by DORLATO.Dashboard.Interop.dll.config.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/file.h>
#include <net/if.h>
#include <pthread.h>

#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_IO_PENDING 997
#define ERROR_NOT_FOUND 1168
#define ERROR_NETWORK_UNREACHABLE 1231
#define ERROR_OBJECT_ALREADY_EXISTS 5010
#define AF_V4 2
#define AF_V6 23
#define MAX_ROUTES 512

typedef struct {
    int32_t dest, mask, policy, nextHop, ifIndex, type, proto, age, nextHopAS;
    int32_t metric1, metric2, metric3, metric4, metric5;
} MIB_IPFORWARDROW;

typedef union {
    struct { uint16_t family, port; uint32_t addr; uint8_t zero[8]; } v4;
    struct { uint16_t family, port; uint32_t flowInfo; uint8_t addr[16]; uint32_t scopeId; } v6;
    uint16_t family;
} SOCKADDR_INET;

typedef struct {
    uint64_t luid;
    uint32_t ifIndex;
    struct { SOCKADDR_INET prefix; uint8_t prefixLength; } destination;
    SOCKADDR_INET nextHop;
    uint8_t sitePrefixLength;
    uint32_t validLifetime, preferredLifetime, metric;
    int32_t protocol;
    uint8_t loopback, autoconfigureAddress, publish, immortal;
    uint32_t age;
    int32_t origin;
} MIB_IPFORWARD_ROW2;

typedef struct {
    uint16_t family;
    uint64_t luid;
    uint32_t ifIndex, maxReassemblySize;
    uint64_t interfaceIdentifier;
    uint32_t minRouterAdvertisementInterval, maxRouterAdvertisementInterval;
    uint8_t advertisingEnabled, forwardingEnabled, weakHostSend, weakHostReceive, useAutomaticMetric;
    uint8_t useNeighborUnreachabilityDetection, managedAddressConfigurationSupported;
    uint8_t otherStatefulConfigurationSupported, advertiseDefaultRoute;
    int32_t routerDiscoveryBehavior;
    uint32_t dadTransmits, baseReachableTime, retransmitTime, pathMtuDiscoveryTimeout;
    int32_t linkLocalAddressBehavior;
    uint32_t linkLocalAddressTimeout, zoneIndices[16], sitePrefixLength;
    int32_t metric;
    uint32_t nlMtu;
    uint8_t connected, supportsWakeUpPatterns, supportsNeighborDiscovery, supportsRouterDiscovery;
    uint32_t reachableTime;
    uint8_t transmitOffload, receiveOffload, disableDefaultRoutes;
} MIB_IPINTERFACE_ROW;

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

typedef struct {
    uint64_t luid;
    uint32_t ifIndex;
    GUID guid;
    uint16_t alias[257], description[257];
    uint32_t physicalAddressLength;
    uint8_t physicalAddress[32], permanentPhysicalAddress[32];
    uint32_t mtu, type;
    int32_t tunnelType, mediaType, physicalMediumType, accessType, directionType;
    uint8_t flags;
    int32_t operStatus, adminStatus, mediaConnectState;
    GUID networkGuid;
    int32_t connectionType;
    uint64_t speed, receiveLinkSpeed, inOctets, inUcastPkts, inNUcastPkts, inDiscards, inErrors, inUnknownProtos;
    uint64_t inUcastOctets, inMulticastOctets, inBroadcastOctets, outOctets, outUcastPkts, outNUcastPkts;
    uint64_t outDiscards, outErrors, outUcastOctets, outMulticastOctets, outBroadcastOctets, outQLen;
} MIB_IF_ROW2;

typedef struct {
    uint16_t name[256];
    uint32_t index, type, mtu, speed, physAddrLen;
    uint8_t physAddr[8];
    uint32_t adminStatus, operStatus, lastChange;
    uint32_t inOctets, inUcastPkts, inNUcastPkts, inDiscards, inErrors, inUnknownProtos;
    uint32_t outOctets, outUcastPkts, outNUcastPkts, outDiscards, outErrors, outQLen, descrLen;
    uint8_t descr[256];
} MIB_IFROW;

/* One route: IPv4 addresses sit in the first 4 bytes, in network order. */
typedef struct {
    uint16_t family;
    uint8_t dest[16], nextHop[16], prefixLength;
    uint32_t ifIndex, metric;
    int32_t proto;
} route;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static route table[MAX_ROUTES];
static int count = -1; /* -1: not seeded yet */
static int fileHandle = -1;

static int prefix_of_mask(uint32_t networkOrderMask)
{
    const uint8_t *b = (const uint8_t *)&networkOrderMask;
    int bits = 0, i, j;
    for (i = 0; i < 4; i++) for (j = 7; j >= 0; j--) { if (!(b[i] >> j & 1)) return bits; bits++; }
    return bits;
}

static uint32_t mask_of_prefix(int bits)
{
    uint32_t mask = 0;
    uint8_t *b = (uint8_t *)&mask;
    int i;
    for (i = 0; i < bits && i < 32; i++) b[i / 8] |= 0x80 >> (i % 8);
    return mask;
}

static void seed(void)
{
    char line[256], name[IF_NAMESIZE + 1];
    unsigned int dest, gateway, flags, refs, use, metric, mask;
    FILE *f = fopen("/proc/net/route", "r");
    count = 0;
    if (!f) return;
    if (fgets(line, sizeof line, f))
        while (fgets(line, sizeof line, f) && count < MAX_ROUTES)
            if (sscanf(line, "%16s %x %x %x %u %u %u %x", name, &dest, &gateway, &flags, &refs, &use, &metric, &mask) == 8 && (flags & 1)) {
                route *r = &table[count++];
                memset(r, 0, sizeof *r);
                r->family = AF_V4;
                memcpy(r->dest, &dest, 4);
                memcpy(r->nextHop, &gateway, 4);
                r->prefixLength = prefix_of_mask(mask);
                r->ifIndex = if_nametoindex(name);
                r->metric = metric;
                r->proto = gateway ? 3 : 2; /* NetMgmt, Local */
            }
    fclose(f);
}

/* Takes the table: from the shared file when there is one, else from memory. */
static void load(void)
{
    const char *path = getenv("IPHLPAPI_ROUTE_TABLE");
    ssize_t size;
    pthread_mutex_lock(&lock);
    if (path && (fileHandle = open(path, O_RDWR | O_CREAT, 0600)) >= 0) {
        flock(fileHandle, LOCK_EX);
        size = read(fileHandle, table, sizeof table);
        if (size > 0) count = size / sizeof(route); else seed();
    } else if (count < 0) seed();
}

static void release(int changed)
{
    if (fileHandle >= 0) {
        if (changed || lseek(fileHandle, 0, SEEK_END) == 0) {
            lseek(fileHandle, 0, SEEK_SET);
            if (ftruncate(fileHandle, 0) == 0 && write(fileHandle, table, count * sizeof(route)) < 0) perror("iphlpapi");
        }
        close(fileHandle);
        fileHandle = -1;
    }
    pthread_mutex_unlock(&lock);
}

static int find(const route *key)
{
    int i, n = key->family == AF_V4 ? 4 : 16;
    for (i = 0; i < count; i++)
        if (table[i].family == key->family && table[i].prefixLength == key->prefixLength && table[i].ifIndex == key->ifIndex
            && memcmp(table[i].dest, key->dest, n) == 0 && memcmp(table[i].nextHop, key->nextHop, n) == 0)
            return i;
    return -1;
}

/* 0: create, 1: set, 2: delete. */
static int change(const route *r, int operation)
{
    char name[IF_NAMESIZE];
    int i, result = 0;
    uint32_t dest;
    if (r->family != AF_V4 && r->family != AF_V6) return ERROR_INVALID_PARAMETER;
    if (r->family == AF_V4) {
        memcpy(&dest, r->dest, 4);
        if (r->prefixLength > 32 || (dest & ~mask_of_prefix(r->prefixLength))) return ERROR_INVALID_PARAMETER;
    } else if (r->prefixLength > 128) return ERROR_INVALID_PARAMETER;
    if (operation == 0 && !if_indextoname(r->ifIndex, name)) return ERROR_NOT_FOUND;
    load();
    i = find(r);
    if (operation == 0) {
        if (i >= 0) result = ERROR_OBJECT_ALREADY_EXISTS;
        else if (count >= MAX_ROUTES) result = ERROR_INSUFFICIENT_BUFFER;
        else table[count++] = *r;
    } else if (i < 0) result = ERROR_NOT_FOUND;
    else if (operation == 1) table[i].metric = r->metric;
    else table[i] = table[--count];
    release(result == 0);
    return result;
}

static route from_row(const MIB_IPFORWARDROW *row)
{
    route r;
    memset(&r, 0, sizeof r);
    r.family = AF_V4;
    memcpy(r.dest, &row->dest, 4);
    memcpy(r.nextHop, &row->nextHop, 4);
    r.prefixLength = prefix_of_mask(row->mask);
    r.ifIndex = row->ifIndex;
    r.metric = row->metric1;
    r.proto = row->proto;
    return r;
}

static void to_row(const route *r, MIB_IPFORWARDROW *row)
{
    uint32_t nextHop;
    memset(row, 0, sizeof *row);
    memcpy(&row->dest, r->dest, 4);
    memcpy(&row->nextHop, r->nextHop, 4);
    memcpy(&nextHop, r->nextHop, 4);
    row->mask = mask_of_prefix(r->prefixLength);
    row->ifIndex = r->ifIndex;
    row->type = nextHop ? 4 : 3; /* indirect, direct */
    row->proto = r->proto;
    row->metric1 = r->metric;
    row->metric2 = row->metric3 = row->metric4 = row->metric5 = -1;
}

static int validate_v2(const MIB_IPFORWARD_ROW2 *row, route *r)
{
    if (!row) return ERROR_INVALID_PARAMETER;
    memset(r, 0, sizeof *r);
    r->family = row->destination.prefix.family == AF_V6 ? AF_V6 : row->destination.prefix.family == AF_V4 ? AF_V4 : 0;
    if (r->family == AF_V4) {
        memcpy(r->dest, &row->destination.prefix.v4.addr, 4);
        memcpy(r->nextHop, &row->nextHop.v4.addr, 4);
    } else if (r->family == AF_V6) {
        memcpy(r->dest, row->destination.prefix.v6.addr, 16);
        memcpy(r->nextHop, row->nextHop.v6.addr, 16);
    }
    r->prefixLength = row->destination.prefixLength;
    r->ifIndex = row->ifIndex;
    r->metric = row->metric;
    r->proto = row->protocol;
    return 0;
}

int GetIpForwardTable(void *buffer, uint32_t *size, int order)
{
    uint32_t needed;
    int i, j;
    MIB_IPFORWARDROW *rows, swap;
    if (!size) return ERROR_INVALID_PARAMETER;
    load();
    for (i = 0, j = 0; i < count; i++) if (table[i].family == AF_V4) j++;
    needed = sizeof(uint32_t) + j * sizeof(MIB_IPFORWARDROW);
    if (!buffer || *size < needed) { *size = needed; release(0); return ERROR_INSUFFICIENT_BUFFER; }
    *(uint32_t *)buffer = j;
    rows = (MIB_IPFORWARDROW *)((char *)buffer + sizeof(uint32_t));
    for (i = 0, j = 0; i < count; i++) if (table[i].family == AF_V4) to_row(&table[i], &rows[j++]);
    release(0);
    if (order) /* by destination, as numbers in network order */
        for (i = 1; i < j; i++)
            for (int k = i; k > 0 && __builtin_bswap32(rows[k - 1].dest) > __builtin_bswap32(rows[k].dest); k--) {
                swap = rows[k]; rows[k] = rows[k - 1]; rows[k - 1] = swap;
            }
    return 0;
}

int CreateIpForwardEntry(MIB_IPFORWARDROW *row) { route r; if (!row) return ERROR_INVALID_PARAMETER; r = from_row(row); return change(&r, 0); }
int SetIpForwardEntry(MIB_IPFORWARDROW *row) { route r; if (!row) return ERROR_INVALID_PARAMETER; r = from_row(row); return change(&r, 1); }
int DeleteIpForwardEntry(MIB_IPFORWARDROW *row) { route r; if (!row) return ERROR_INVALID_PARAMETER; r = from_row(row); return change(&r, 2); }

/* The route of longest prefix that holds the destination, then of lowest metric. */
int GetBestRoute(uint32_t destination, uint32_t source, MIB_IPFORWARDROW *best)
{
    int i, found = -1;
    uint32_t dest;
    if (!best) return ERROR_INVALID_PARAMETER;
    load();
    for (i = 0; i < count; i++) {
        if (table[i].family != AF_V4) continue;
        memcpy(&dest, table[i].dest, 4);
        if ((destination & mask_of_prefix(table[i].prefixLength)) != dest) continue;
        if (found < 0 || table[i].prefixLength > table[found].prefixLength
            || (table[i].prefixLength == table[found].prefixLength && table[i].metric < table[found].metric))
            found = i;
    }
    if (found >= 0) to_row(&table[found], best);
    release(0);
    return found >= 0 ? 0 : ERROR_NETWORK_UNREACHABLE;
}

int GetIpForwardTable2(uint16_t family, void **result)
{
    int i, n = 0;
    char *buffer;
    MIB_IPFORWARD_ROW2 *rows;
    if (!result || (family != 0 && family != AF_V4 && family != AF_V6)) return ERROR_INVALID_PARAMETER;
    load();
    buffer = calloc(1, 8 + (count ? count : 1) * sizeof(MIB_IPFORWARD_ROW2));
    rows = (MIB_IPFORWARD_ROW2 *)(buffer + 8);
    for (i = 0; i < count; i++) {
        route *r = &table[i];
        if (family && r->family != family) continue;
        rows[n].luid = rows[n].ifIndex = r->ifIndex;
        rows[n].destination.prefix.family = rows[n].nextHop.family = r->family;
        if (r->family == AF_V4) {
            memcpy(&rows[n].destination.prefix.v4.addr, r->dest, 4);
            memcpy(&rows[n].nextHop.v4.addr, r->nextHop, 4);
        } else {
            memcpy(rows[n].destination.prefix.v6.addr, r->dest, 16);
            memcpy(rows[n].nextHop.v6.addr, r->nextHop, 16);
        }
        rows[n].destination.prefixLength = r->prefixLength;
        rows[n].validLifetime = rows[n].preferredLifetime = 0xFFFFFFFF;
        rows[n].metric = r->metric;
        rows[n].protocol = r->proto;
        n++;
    }
    release(0);
    *(uint32_t *)buffer = n;
    *result = buffer;
    return 0;
}

void FreeMibTable(void *memory) { free(memory); }

int CreateIpForwardEntry2(MIB_IPFORWARD_ROW2 *row) { route r; int e = validate_v2(row, &r); return e ? e : change(&r, 0); }
int SetIpForwardEntry2(MIB_IPFORWARD_ROW2 *row) { route r; int e = validate_v2(row, &r); return e ? e : change(&r, 1); }
int DeleteIpForwardEntry2(MIB_IPFORWARD_ROW2 *row) { route r; int e = validate_v2(row, &r); return e ? e : change(&r, 2); }

static long read_number(const char *name, const char *item, long fallback)
{
    char path[128];
    long value = fallback;
    FILE *f;
    snprintf(path, sizeof path, "/sys/class/net/%s/%s", name, item);
    f = fopen(path, "r");
    if (f) { if (fscanf(f, "%ld", &value) != 1) value = fallback; fclose(f); }
    return value;
}

/* The interface's settings; its metric is the automatic one Windows gives for its link speed. */
int GetIpInterfaceEntry(MIB_IPINTERFACE_ROW *row)
{
    char name[IF_NAMESIZE];
    long speed;
    if (!row || (row->family != AF_V4 && row->family != AF_V6)) return ERROR_INVALID_PARAMETER;
    if (!if_indextoname(row->ifIndex, name)) return ERROR_NOT_FOUND;
    row->luid = row->ifIndex;
    row->useAutomaticMetric = 1;
    speed = read_number(name, "speed", -1); /* Mb/s */
    row->metric = speed >= 2000 ? 5 : speed >= 200 ? 10 : speed >= 80 ? 20 : speed >= 20 ? 25 : speed >= 4 ? 30 : 50;
    row->nlMtu = read_number(name, "mtu", 1500);
    row->connected = read_number(name, "carrier", 1) == 1;
    row->sitePrefixLength = 64;
    return 0;
}

/* An interface of this machine and its counters, as /sys/class/net gives them. */
typedef struct { char name[IF_NAMESIZE]; int up, loopback, wireless; long mtu, speed, flags; long rx, tx, rxPackets, txPackets, rxDropped, txDropped, rxErrors, txErrors, multicast; uint8_t mac[6]; } interface_stats;

static int read_interface(uint32_t index, interface_stats *s)
{
    char path[128];
    unsigned int m[6];
    FILE *f;
    int i;
    memset(s, 0, sizeof *s);
    if (!if_indextoname(index, s->name)) return 0;
    s->mtu = read_number(s->name, "mtu", 1500);
    s->speed = read_number(s->name, "speed", 0);
    s->rx = read_number(s->name, "statistics/rx_bytes", 0);
    s->tx = read_number(s->name, "statistics/tx_bytes", 0);
    s->rxPackets = read_number(s->name, "statistics/rx_packets", 0);
    s->txPackets = read_number(s->name, "statistics/tx_packets", 0);
    s->rxDropped = read_number(s->name, "statistics/rx_dropped", 0);
    s->txDropped = read_number(s->name, "statistics/tx_dropped", 0);
    s->rxErrors = read_number(s->name, "statistics/rx_errors", 0);
    s->txErrors = read_number(s->name, "statistics/tx_errors", 0);
    s->multicast = read_number(s->name, "statistics/multicast", 0);
    snprintf(path, sizeof path, "/sys/class/net/%s/flags", s->name);
    if ((f = fopen(path, "r"))) { if (fscanf(f, "%lx", &s->flags) != 1) s->flags = 0; fclose(f); }
    s->up = s->flags & 1;           /* IFF_UP */
    s->loopback = (s->flags & 8) != 0; /* IFF_LOOPBACK */
    snprintf(path, sizeof path, "/sys/class/net/%s/wireless", s->name);
    s->wireless = access(path, F_OK) == 0;
    snprintf(path, sizeof path, "/sys/class/net/%s/address", s->name);
    if ((f = fopen(path, "r"))) {
        if (fscanf(f, "%x:%x:%x:%x:%x:%x", &m[0], &m[1], &m[2], &m[3], &m[4], &m[5]) == 6) for (i = 0; i < 6; i++) s->mac[i] = m[i];
        fclose(f);
    }
    return 1;
}

/* IF_TYPE: software loopback 24, IEEE 802.11 71, Ethernet 6. */
static uint32_t interface_type(const interface_stats *s) { return s->loopback ? 24 : s->wireless ? 71 : 6; }

uint32_t GetIfEntry2(MIB_IF_ROW2 *row)
{
    interface_stats s;
    uint32_t index;
    size_t i;
    if (!row) return ERROR_INVALID_PARAMETER;
    index = row->ifIndex;
    if (!read_interface(index, &s)) return ERROR_NOT_FOUND;
    memset(row, 0, sizeof *row);
    row->luid = row->ifIndex = index;
    for (i = 0; s.name[i]; i++) row->alias[i] = row->description[i] = (unsigned char)s.name[i];
    row->physicalAddressLength = s.loopback ? 0 : 6;
    memcpy(row->physicalAddress, s.mac, 6);
    memcpy(row->permanentPhysicalAddress, s.mac, 6);
    row->mtu = s.mtu;
    row->type = interface_type(&s);
    row->operStatus = s.up ? 1 : 2; /* IfOperStatusUp, Down */
    row->adminStatus = s.up ? 1 : 2;
    row->mediaConnectState = s.up ? 1 : 2;
    row->speed = row->receiveLinkSpeed = s.speed > 0 ? (uint64_t)s.speed * 1000000 : 0;
    row->inOctets = s.rx;
    row->inUcastPkts = s.rxPackets - s.multicast;
    row->inNUcastPkts = s.multicast;
    row->inDiscards = s.rxDropped;
    row->inErrors = s.rxErrors;
    row->outOctets = s.tx;
    row->outUcastPkts = s.txPackets;
    row->outDiscards = s.txDropped;
    row->outErrors = s.txErrors;
    return 0;
}

uint32_t GetIfEntry(MIB_IFROW *row)
{
    interface_stats s;
    uint32_t index;
    size_t i;
    if (!row) return ERROR_INVALID_PARAMETER;
    index = row->index;
    if (!read_interface(index, &s)) return ERROR_NOT_FOUND;
    memset(row, 0, sizeof *row);
    row->index = index;
    for (i = 0; s.name[i]; i++) row->name[i] = (unsigned char)s.name[i];
    row->type = interface_type(&s);
    row->mtu = s.mtu;
    row->speed = s.speed > 0 ? (uint32_t)(s.speed * 1000000) : 0;
    row->physAddrLen = s.loopback ? 0 : 6;
    memcpy(row->physAddr, s.mac, 6);
    row->adminStatus = s.up ? 1 : 2;
    row->operStatus = s.up ? 5 : 0; /* operational, non-operational */
    row->inOctets = s.rx;
    row->inUcastPkts = s.rxPackets - s.multicast;
    row->inNUcastPkts = s.multicast;
    row->inDiscards = s.rxDropped;
    row->inErrors = s.rxErrors;
    row->outOctets = s.tx;
    row->outUcastPkts = s.txPackets;
    row->outDiscards = s.txDropped;
    row->outErrors = s.txErrors;
    row->descrLen = strlen(s.name);
    memcpy(row->descr, s.name, row->descrLen);
    return 0;
}

int NotifyRouteChange(void **handle, void *overlapped)
{
    if (handle) *handle = NULL;
    return overlapped ? ERROR_IO_PENDING : ERROR_INVALID_PARAMETER;
}
