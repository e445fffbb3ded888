/*
 * Stand-in for Windows' version.dll, for running the Dashboard's tools under Mono on Linux.
 * It does the real work for a PE file: GetFileVersionInfoSize/GetFileVersionInfo hand back the
 * file's VS_VERSIONINFO block (its RT_VERSION resource), and VerQueryValue("\") points at the
 * VS_FIXEDFILEINFO inside it. Other sub-blocks are not served (no caller asks for them).
 * Built by DORLATO.DashBoard.VersionVerifier's project into libversion.so, mapped by a dllmap.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

static uint16_t rd16(const unsigned char *p) { return (uint16_t)(p[0] | p[1] << 8); }
static uint32_t rd32(const unsigned char *p) { return rd16(p) | (uint32_t)rd16(p + 2) << 16; }

static unsigned char *read_file(const char *path, long *size)
{
    FILE *f = fopen(path, "rb");
    unsigned char *data;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    *size = ftell(f);
    fseek(f, 0, SEEK_SET);
    data = malloc(*size > 0 ? *size : 1);
    if (data && fread(data, 1, *size, f) != (size_t)*size) { free(data); data = NULL; }
    fclose(f);
    return data;
}

/* Finds the first RT_VERSION resource; returns its offset in the file and sets its length. */
static long find_version(const unsigned char *d, long size, uint32_t *length)
{
    uint32_t pe, rva, sections, i, dir, entry, level, count;
    const unsigned char *opt, *sec;
    uint16_t magic;
    if (size < 0x40 || d[0] != 'M' || d[1] != 'Z') return -1;
    pe = rd32(d + 0x3C);
    if (pe + 24 > (uint32_t)size || memcmp(d + pe, "PE\0\0", 4) != 0) return -1;
    sections = rd16(d + pe + 6);
    opt = d + pe + 24;
    magic = rd16(opt);
    rva = rd32(opt + (magic == 0x20b ? 112 : 96) + 2 * 8);
    if (rva == 0) return -1;
    sec = opt + rd16(d + pe + 20);
    for (i = 0; i < sections; i++, sec += 40) {
        uint32_t va = rd32(sec + 12), vsize = rd32(sec + 8), raw = rd32(sec + 20);
        if (rva < va || rva >= va + (vsize ? vsize : rd32(sec + 16))) continue;
        dir = raw + (rva - va);
        entry = 0;
        /* type 16 (RT_VERSION), then the first name and the first language */
        for (level = 0; level < 3; level++) {
            const unsigned char *r = d + dir + entry;
            const unsigned char *e;
            uint32_t j, found = 0;
            if ((long)(dir + entry + 16) > size) return -1;
            count = rd16(r + 12) + rd16(r + 14);
            for (j = 0, e = r + 16; j < count; j++, e += 8) {
                if (level > 0 || rd32(e) == 16) { found = 1; break; }
            }
            if (!found) return -1;
            entry = rd32(e + 4);
            if (level < 2 && !(entry & 0x80000000u)) return -1;
            entry &= 0x7FFFFFFFu;
        }
        *length = rd32(d + dir + entry + 4);
        return raw + (rd32(d + dir + entry) - va);
    }
    return -1;
}

static long version_block(const char *path, unsigned char **data, uint32_t *length)
{
    long size, offset;
    *data = read_file(path, &size);
    if (!*data) return -1;
    offset = find_version(*data, size, length);
    if (offset < 0 || offset + (long)*length > size) { free(*data); return -1; }
    return offset;
}

int GetFileVersionInfoSize(const char *path, int *handle)
{
    unsigned char *data;
    uint32_t length;
    long offset = version_block(path, &data, &length);
    if (handle) *handle = 0;
    if (offset < 0) return 0;
    free(data);
    return (int)length;
}

int GetFileVersionInfo(const char *path, int handle, int size, unsigned char *buffer)
{
    unsigned char *data;
    uint32_t length;
    long offset = version_block(path, &data, &length);
    (void)handle;
    if (offset < 0 || size <= 0) return 0;
    memcpy(buffer, data + offset, length < (uint32_t)size ? length : (uint32_t)size);
    free(data);
    return 1;
}

/* VS_VERSIONINFO: wLength, wValueLength, wType, L"VS_VERSION_INFO", padding, VS_FIXEDFILEINFO */
int VerQueryValue(const unsigned char *block, const char *sub, void **value, unsigned int *length)
{
    uint16_t value_length = rd16(block + 2);
    if (strcmp(sub, "\\") != 0 || value_length == 0 || rd32(block + 40) != 0xFEEF04BDu) return 0;
    *value = (void *)(block + 40);
    *length = value_length;
    return 1;
}
