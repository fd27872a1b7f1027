/*
 * Stand-in for the AirPcap library (airpcap.dll) and its adapters, a device this machine does not
 * have. It answers the calls RalnoVan.Airpcap.Capture makes, for the adapters its setting names:
 *
 *   AIRPCAP_STUB_ADAPTERS  adapters separated by ';', each "name,description,mac,channels", e.g.
 *                          "\\.\airpcap00,AirPcap Nx,00:11:22:33:44:55,1 6 11 36"; the adapter is
 *                          tuned to its first channel when opened.
 *   AIRPCAP_STUB_CAPTURE   a pcap file whose records an open adapter serves, in order, then none.
 *                          Its link type is the only one the adapter accepts.
 *
 * It computes nothing it is not given: frames, MACs and channels come from the settings.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;

typedef struct AirpcapDeviceDescription {
    struct AirpcapDeviceDescription *next;
    char *Name;
    char *Description;
} AirpcapDeviceDescription;

#pragma pack(push, 1)
typedef struct {
    uint32_t TsSec, TsUsec, Caplen, Originallen;
    uint16_t Hdrlen;
} AirpcapBpfHeader;
#pragma pack(pop)

typedef struct {
    uint32_t Frequency;
    int8_t ExtChannel;
    uint8_t Flags;
    uint8_t Reserved[2];
} AirpcapChannelInfo;

typedef struct {
    char name[256];
    char description[256];
    uint8_t mac[6];
    AirpcapChannelInfo channels[64];
    unsigned channelCount;
} Adapter;

typedef struct {
    Adapter adapter;
    AirpcapChannelInfo current;
    FILE *capture;
    int swapped;
    uint32_t linkType;
    char error[256];
} Handle;

#define HEADER_LENGTH 20
#define WORD_ALIGN(x) (((x) + 3) & ~3u)

static uint32_t frequency_of(unsigned channel)
{
    if (channel == 14) return 2484;
    return channel < 14 ? 2407 + 5 * channel : 5000 + 5 * channel;
}

/* Reads adapter number index from the setting; 0 when there is none. */
static int read_adapter(int index, Adapter *adapter)
{
    const char *setting = getenv("AIRPCAP_STUB_ADAPTERS");
    if (!setting) return 0;
    const char *entry = setting;
    for (int i = 0; i < index; i++) {
        entry = strchr(entry, ';');
        if (!entry) return 0;
        entry++;
    }
    if (!*entry) return 0;
    char copy[1024];
    size_t length = strcspn(entry, ";");
    if (length >= sizeof copy) return 0;
    memcpy(copy, entry, length);
    copy[length] = 0;

    char *fields[4] = { 0 };
    char *cursor = copy;
    for (int f = 0; f < 4; f++) {
        fields[f] = cursor;
        cursor = f < 3 ? strchr(cursor, ',') : NULL;
        if (f < 3) {
            if (!cursor) return 0;
            *cursor++ = 0;
        }
    }
    memset(adapter, 0, sizeof *adapter);
    snprintf(adapter->name, sizeof adapter->name, "%s", fields[0]);
    snprintf(adapter->description, sizeof adapter->description, "%s", fields[1]);
    unsigned mac[6];
    if (sscanf(fields[2], "%x:%x:%x:%x:%x:%x", &mac[0], &mac[1], &mac[2], &mac[3], &mac[4], &mac[5]) != 6) return 0;
    for (int b = 0; b < 6; b++) adapter->mac[b] = (uint8_t)mac[b];
    for (char *token = strtok(fields[3], " "); token && adapter->channelCount < 64; token = strtok(NULL, " "))
        adapter->channels[adapter->channelCount++].Frequency = frequency_of((unsigned)atoi(token));
    return 1;
}

BOOL AirpcapGetDeviceList(AirpcapDeviceDescription **devices, char *error)
{
    AirpcapDeviceDescription *first = NULL, **last = &first;
    Adapter adapter;
    for (int i = 0; read_adapter(i, &adapter); i++) {
        AirpcapDeviceDescription *device = calloc(1, sizeof *device);
        device->Name = strdup(adapter.name);
        device->Description = strdup(adapter.description);
        *last = device;
        last = &device->next;
    }
    *devices = first;
    if (!first && error) strcpy(error, "no AirPcap adapters");
    return first != NULL;
}

void AirpcapFreeDeviceList(AirpcapDeviceDescription *devices)
{
    while (devices) {
        AirpcapDeviceDescription *next = devices->next;
        free(devices->Name);
        free(devices->Description);
        free(devices);
        devices = next;
    }
}

static uint32_t to_host(Handle *handle, uint32_t value)
{
    return handle->swapped ? __builtin_bswap32(value) : value;
}

void *AirpcapOpen(const char *name, char *error)
{
    Adapter adapter;
    for (int i = 0; read_adapter(i, &adapter); i++) {
        if (strcmp(adapter.name, name) != 0) continue;
        Handle *handle = calloc(1, sizeof *handle);
        handle->adapter = adapter;
        handle->current = adapter.channels[0];
        const char *path = getenv("AIRPCAP_STUB_CAPTURE");
        handle->capture = path ? fopen(path, "rb") : NULL;
        uint32_t header[6];
        if (handle->capture && fread(header, 4, 6, handle->capture) == 6) {
            handle->swapped = header[0] == 0xD4C3B2A1 || header[0] == 0x4D3CB2A1;
            handle->linkType = to_host(handle, header[5]);
        }
        return handle;
    }
    if (error) snprintf(error, 256, "no AirPcap adapter named %s", name);
    return NULL;
}

void AirpcapClose(void *opened)
{
    Handle *handle = opened;
    if (handle->capture) fclose(handle->capture);
    free(handle);
}

char *AirpcapGetLastError(void *opened)
{
    return ((Handle *)opened)->error;
}

BOOL AirpcapGetMacAddress(void *opened, uint8_t *mac)
{
    memcpy(mac, ((Handle *)opened)->adapter.mac, 6);
    return 1;
}

BOOL AirpcapGetDeviceSupportedChannels(void *opened, AirpcapChannelInfo **channels, uint32_t *count)
{
    Handle *handle = opened;
    *channels = handle->adapter.channels;
    *count = handle->adapter.channelCount;
    return 1;
}

BOOL AirpcapGetDeviceChannelEx(void *opened, AirpcapChannelInfo *channel)
{
    *channel = ((Handle *)opened)->current;
    return 1;
}

BOOL AirpcapSetDeviceChannelEx(void *opened, AirpcapChannelInfo channel)
{
    Handle *handle = opened;
    for (unsigned i = 0; i < handle->adapter.channelCount; i++) {
        if (handle->adapter.channels[i].Frequency == channel.Frequency) {
            handle->current = channel;
            return 1;
        }
    }
    snprintf(handle->error, sizeof handle->error, "frequency %u is not supported", channel.Frequency);
    return 0;
}

/* AIRPCAP_LT_802_11 = 1, AIRPCAP_LT_802_11_PLUS_RADIO = 2, AIRPCAP_LT_802_11_PLUS_PPI = 3. */
BOOL AirpcapSetLinkType(void *opened, int linkType)
{
    Handle *handle = opened;
    static const uint32_t pcapLinkTypes[] = { 0, 105, 127, 192 };
    if (linkType >= 1 && linkType <= 3 && pcapLinkTypes[linkType] == handle->linkType) return 1;
    snprintf(handle->error, sizeof handle->error, "link type %d is not the capture's", linkType);
    return 0;
}

BOOL AirpcapSetFcsValidation(void *opened, int validation)
{
    return validation >= 1 && validation <= 3;
}

/* Fills the buffer with whole records, each a header then the frame, word aligned. */
BOOL AirpcapRead(void *opened, uint8_t *buffer, uint32_t size, uint32_t *received)
{
    Handle *handle = opened;
    *received = 0;
    while (handle->capture) {
        long start = ftell(handle->capture);
        uint32_t record[4];
        if (fread(record, 4, 4, handle->capture) != 4) break;
        AirpcapBpfHeader header = { to_host(handle, record[0]), to_host(handle, record[1]),
                                    to_host(handle, record[2]), to_host(handle, record[3]), HEADER_LENGTH };
        uint32_t total = WORD_ALIGN(HEADER_LENGTH + header.Caplen);
        if (*received + total > size) {
            fseek(handle->capture, start, SEEK_SET);
            break;
        }
        memset(buffer + *received, 0, total);
        memcpy(buffer + *received, &header, sizeof header);
        if (fread(buffer + *received + HEADER_LENGTH, 1, header.Caplen, handle->capture) != header.Caplen) break;
        *received += total;
    }
    return 1;
}
