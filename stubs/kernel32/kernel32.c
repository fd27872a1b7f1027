/*
 * Stand-in for the Realtek adapter's Windows driver and the kernel32 calls it is reached through
 * (CreateFile, DeviceIoControl, ReadFile, GetOverlappedResult): a device this machine does not
 * have. It follows the control codes and layouts of RalnoVan.Realtek.RealtekNative, for the
 * adapters its setting names:
 *
 *   REALTEK_STUB_ADAPTERS  adapters separated by ';', each "id,description,mac,channels", e.g.
 *                          "3,Realtek 8812AU,00:E0:4C:12:34:56,1 6 11 36 40"; without it no
 *                          driver answers.
 *   REALTEK_STUB_CAPTURE   a pcap file whose frames the driver serves, in order, then none, while
 *                          monitor mode is on.
 *
 * The handle CreateFile returns is a descriptor it opened (the capture file, or /dev/null).
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef int BOOL;

#define DEVICE_NAME "\\\\.\\RtlWifiMonitor"
#define DEVICE_TYPE 0x0022
#define HEADER_SIZE 12
#define MAX_HANDLES 1024

enum {
    GetAdapters = 0x0438, SelectAdapter = 0x0538, AdapterDetails = 0x0638, GetChannels = 0x0738,
    SwitchBand = 0x0838, ResetStats = 0x0938, SetBufferSize = 0x0a38, EnableCapture = 0x0b38,
    SetChannel = 0x0f38
};

typedef struct {
    int id;
    char description[256];
    uint8_t mac[6];
    int channels[64];
    int channelCount;
} Adapter;

typedef struct {
    int open;
    Adapter active;
    int hasActive;
    int fiveGHz;
    int capturing;
    int swapped;
} Driver;

static Driver drivers[MAX_HANDLES];

static int read_adapter(int index, Adapter *adapter)
{
    const char *entry = getenv("REALTEK_STUB_ADAPTERS");
    if (!entry) return 0;
    for (int i = 0; i < index; i++) {
        entry = strchr(entry, ';');
        if (!entry) return 0;
        entry++;
    }
    char copy[1024];
    size_t length = strcspn(entry, ";");
    if (!length || length >= sizeof copy) return 0;
    memcpy(copy, entry, length);
    copy[length] = 0;
    char *description = strchr(copy, ',');
    char *mac = description ? strchr(description + 1, ',') : NULL;
    char *channels = mac ? strchr(mac + 1, ',') : NULL;
    if (!channels) return 0;
    *description++ = *mac++ = *channels++ = 0;
    memset(adapter, 0, sizeof *adapter);
    adapter->id = atoi(copy);
    snprintf(adapter->description, sizeof adapter->description, "%s", description);
    unsigned bytes[6];
    if (sscanf(mac, "%x:%x:%x:%x:%x:%x", &bytes[0], &bytes[1], &bytes[2], &bytes[3], &bytes[4], &bytes[5]) != 6) return 0;
    for (int b = 0; b < 6; b++) adapter->mac[b] = (uint8_t)bytes[b];
    for (char *token = strtok(channels, " "); token && adapter->channelCount < 64; token = strtok(NULL, " "))
        adapter->channels[adapter->channelCount++] = atoi(token);
    return 1;
}

static int has_five_ghz(const Adapter *adapter)
{
    for (int i = 0; i < adapter->channelCount; i++)
        if (adapter->channels[i] > 14) return 1;
    return 0;
}

intptr_t CreateFile(const uint16_t *name, uint32_t access, uint32_t share, void *security,
                    uint32_t disposition, uint32_t flags, void *template)
{
    char ascii[64] = { 0 };
    for (int i = 0; i < 63 && name[i]; i++) ascii[i] = (char)name[i];
    Adapter adapter;
    if (strcmp(ascii, DEVICE_NAME) != 0 || !read_adapter(0, &adapter)) return -1;
    const char *capture = getenv("REALTEK_STUB_CAPTURE");
    int fd = open(capture ? capture : "/dev/null", O_RDONLY);
    if (fd < 0 || fd >= MAX_HANDLES) return -1;
    Driver *driver = &drivers[fd];
    memset(driver, 0, sizeof *driver);
    driver->open = 1;
    uint32_t header[6];
    if (read(fd, header, sizeof header) == sizeof header)
        driver->swapped = header[0] == 0xD4C3B2A1 || header[0] == 0x4D3CB2A1;
    return fd;
}

static Driver *driver_of(intptr_t handle)
{
    return handle >= 0 && handle < MAX_HANDLES && drivers[handle].open ? &drivers[handle] : NULL;
}

static void write_list(uint8_t *out, const int *values, int count)
{
    int16_t length = (int16_t)count;
    memcpy(out, &length, 2);
    for (int i = 0; i < count && i < 200; i++) out[2 + i] = (uint8_t)values[i];
}

BOOL DeviceIoControl(intptr_t handle, uint32_t code, void *in, int inSize, void *out, int outSize,
                     int *returned, void *overlapped)
{
    Driver *driver = driver_of(handle);
    *returned = 0;
    if (!driver || (code >> 16) != DEVICE_TYPE) return 0;
    int command = code & 0xFFFF;
    int value = inSize >= 4 ? *(int *)in : 0;
    if (command == GetAdapters) {
        if (outSize < 202) return 0;
        int ids[200], count = 0;
        Adapter adapter;
        while (count < 200 && read_adapter(count, &adapter)) ids[count++] = adapter.id;
        write_list(out, ids, count);
        *returned = 202;
        return 1;
    }
    if (command == SelectAdapter) {
        Adapter adapter;
        for (int i = 0; read_adapter(i, &adapter); i++) {
            if (adapter.id == value) {
                driver->active = adapter;
                driver->hasActive = 1;
                driver->fiveGHz = 0;
                return 1;
            }
        }
        return 0;
    }
    if (!driver->hasActive) return 0;
    switch (command) {
    case AdapterDetails: {
        if (outSize < 540) return 0;
        uint8_t *details = out;
        memset(details, 0, 540);
        for (int i = 0; i < 255 && driver->active.description[i]; i++) {
            uint16_t c = (uint8_t)driver->active.description[i];
            memcpy(details + 2 * i, &c, 2);
        }
        memcpy(details + 512, driver->active.mac, 6);
        details[518] = (uint8_t)has_five_ghz(&driver->active);
        *returned = 540;
        return 1;
    }
    case GetChannels: {
        if (outSize < 202) return 0;
        int channels[64], count = 0;
        for (int i = 0; i < driver->active.channelCount; i++)
            if ((driver->active.channels[i] > 14) == driver->fiveGHz) channels[count++] = driver->active.channels[i];
        write_list(out, channels, count);
        *returned = 202;
        return 1;
    }
    case SwitchBand:
        if (value != 0 && !(value == 1 && has_five_ghz(&driver->active))) return 0;
        driver->fiveGHz = value;
        return 1;
    case SetChannel: {
        if (inSize < 8) return 0;
        int16_t channel;
        memcpy(&channel, in, 2);
        for (int i = 0; i < driver->active.channelCount; i++)
            if (driver->active.channels[i] == channel && (channel > 14) == driver->fiveGHz) return 1;
        return 0;
    }
    case EnableCapture:
        driver->capturing = value != 0;
        return 1;
    case ResetStats:
        return inSize >= 16;
    case SetBufferSize:
        return value > HEADER_SIZE;
    }
    return 0;
}

static uint32_t to_host(const Driver *driver, uint32_t value)
{
    return driver->swapped ? __builtin_bswap32(value) : value;
}

/* Fills the buffer with whole frames, each behind its length and capture time in microseconds. */
BOOL ReadFile(intptr_t handle, uint8_t *buffer, int size, int *bytesRead, void *overlapped)
{
    Driver *driver = driver_of(handle);
    *bytesRead = 0;
    if (!driver) return 0;
    while (driver->capturing) {
        off_t start = lseek((int)handle, 0, SEEK_CUR);
        uint32_t record[4];
        if (read((int)handle, record, sizeof record) != sizeof record) break;
        uint32_t length = to_host(driver, record[2]);
        uint64_t time = (uint64_t)to_host(driver, record[0]) * 1000000 + to_host(driver, record[1]);
        if (*bytesRead + HEADER_SIZE + (int)length > size) {
            lseek((int)handle, start, SEEK_SET);
            break;
        }
        uint8_t *header = buffer + *bytesRead;
        memcpy(header, &length, 4);
        memcpy(header + 4, &time, 8);
        if (read((int)handle, header + HEADER_SIZE, length) != (ssize_t)length) break;
        *bytesRead += HEADER_SIZE + length;
    }
    return 1;
}

BOOL GetOverlappedResult(intptr_t handle, void *overlapped, int *transferred, BOOL wait)
{
    *transferred = 0;
    return driver_of(handle) != NULL;
}
