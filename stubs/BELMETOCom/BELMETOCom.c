/*
 * Stand-in for BELMETOCom.dll, the native device library that 005 (SymCom, Monitor) and the
 * 017 tray monitor call through P/Invoke (nrgcom_*). The real library talks to loggers over USB,
 * TCP and modems; this one passes every call to the logger stand-in (stubs/LoggerStandIn) over
 * TCP on 127.0.0.1, port from the environment variable BELMETO_LOGGER_PORT (default 47000).
 * Built with gcc into a shared object named BELMETOCom.dll (see BELMETOCom.targets).
 *
 * Strings are UTF-16 (CharSet.Unicode), read and written as uint16_t. Every entry point returns 0
 * on success, else an error status (for a raw frame: the status the logger answered with).
 *
 * Wire protocol to the stand-in, big-endian:
 *   request: op (1 byte), length (4), data
 *   reply:   status (4), length (4), data
 * One TCP connection per open handle; listing and version use a short connection of their own.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <pthread.h>
#include <unistd.h>
#include <errno.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <arpa/inet.h>

#define EXPORT __attribute__((visibility("default")))

enum
{
    OP_OPEN = 1, OP_RAW = 2, OP_EQUIPINFO = 3, OP_STATS = 4, OP_USERMSG = 5, OP_CLEARCACHE = 6,
    OP_CLOSE = 7, OP_DISCONNECT = 8, OP_LIST = 9
};

/* Library-level statuses (the logger's own statuses come back unchanged from the stand-in). */
#define ERR_NOT_CONNECTED 32009u /* device gone / not reachable (the program treats it as unplugged) */
#define ERR_TIMEOUT 2501u        /* no reply in time (the program's generic timeout) */
#define ERR_BAD_ARGUMENT 87u
#define ERR_NO_MORE 18u          /* end of the connection list */

#define MAX_HANDLES 1024
#define HEADER_SIZE 8
#define MAX_FRAME (8 + 1494)     /* header + largest payload (GPPISV's limit); the caller's buffer holds this */
#define EQUIP_INFO_SIZE 56       /* EquipmentInfoPayload.DeviceInfoData, Pack = 1 */
#define STATS_SIZE 15            /* RecordContainer.RecordData, Pack = 1 */

typedef struct
{
    int socket;
    pthread_mutex_t lock;
} Connection;

static Connection connections[MAX_HANDLES];
static pthread_mutex_t tableLock = PTHREAD_MUTEX_INITIALIZER;

static uint8_t listing[MAX_HANDLES * 5];
static uint32_t listingCount;
static uint32_t listingNext;

static int port_number(void)
{
    const char *text = getenv("BELMETO_LOGGER_PORT");
    int port = text != NULL ? atoi(text) : 0;
    return port > 0 && port < 65536 ? port : 47000;
}

static int connect_standin(uint32_t timeoutMs)
{
    struct sockaddr_in address;
    struct timeval tv;
    int one = 1;
    int s = socket(AF_INET, SOCK_STREAM, 0);
    if (s < 0)
        return -1;
    memset(&address, 0, sizeof(address));
    address.sin_family = AF_INET;
    address.sin_port = htons((uint16_t)port_number());
    address.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    if (connect(s, (struct sockaddr *)&address, sizeof(address)) != 0)
    {
        close(s);
        return -1;
    }
    tv.tv_sec = timeoutMs / 1000;
    tv.tv_usec = (timeoutMs % 1000) * 1000;
    setsockopt(s, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof(tv));
    setsockopt(s, IPPROTO_TCP, TCP_NODELAY, &one, sizeof(one));
    return s;
}

static void put32(uint8_t *p, uint32_t v)
{
    p[0] = (uint8_t)(v >> 24); p[1] = (uint8_t)(v >> 16); p[2] = (uint8_t)(v >> 8); p[3] = (uint8_t)v;
}

static uint32_t get32(const uint8_t *p)
{
    return ((uint32_t)p[0] << 24) | ((uint32_t)p[1] << 16) | ((uint32_t)p[2] << 8) | p[3];
}

static int send_all(int s, const uint8_t *data, size_t length)
{
    while (length > 0)
    {
        ssize_t n = send(s, data, length, MSG_NOSIGNAL);
        if (n <= 0)
            return -1;
        data += n;
        length -= (size_t)n;
    }
    return 0;
}

/* 0 = all read, -1 = closed or failed, -2 = timed out */
static int receive_all(int s, uint8_t *data, size_t length)
{
    while (length > 0)
    {
        ssize_t n = recv(s, data, length, 0);
        if (n == 0)
            return -1;
        if (n < 0)
            return (errno == EAGAIN || errno == EWOULDBLOCK) ? -2 : -1;
        data += n;
        length -= (size_t)n;
    }
    return 0;
}

/*
 * Sends one request and reads its reply. The reply data is copied into answer (at most
 * answerSize bytes; the rest is read and dropped); *answerLength gets the full length.
 */
static uint32_t exchange(int s, uint8_t op, const uint8_t *data, uint32_t length,
                         uint8_t *answer, uint32_t answerSize, uint32_t *answerLength)
{
    uint8_t head[8];
    uint32_t status, replyLength, i;
    int rc;
    head[0] = op;
    put32(head + 1, length);
    if (send_all(s, head, 5) != 0 || (length > 0 && send_all(s, data, length) != 0))
        return ERR_NOT_CONNECTED;
    rc = receive_all(s, head, 8);
    if (rc != 0)
        return rc == -2 ? ERR_TIMEOUT : ERR_NOT_CONNECTED;
    status = get32(head);
    replyLength = get32(head + 4);
    i = replyLength < answerSize ? replyLength : answerSize;
    if (i > 0 && receive_all(s, answer, i) != 0)
        return ERR_NOT_CONNECTED;
    for (; i < replyLength; i++)
    {
        uint8_t b;
        if (receive_all(s, &b, 1) != 0)
            return ERR_NOT_CONNECTED;
    }
    if (answerLength != NULL)
        *answerLength = replyLength;
    return status;
}

static size_t utf16_length(const uint16_t *text, size_t limit)
{
    size_t n = 0;
    while (text != NULL && n < limit && text[n] != 0)
        n++;
    return n;
}

/* UTF-16 to UTF-8 (names and messages are plain text; surrogate pairs are joined). */
static uint32_t to_utf8(const uint16_t *text, uint8_t *out, uint32_t size)
{
    size_t count = utf16_length(text, 4096), i;
    uint32_t n = 0;
    for (i = 0; i < count && n + 4 < size; i++)
    {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < count && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (text[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80)
            out[n++] = (uint8_t)c;
        else if (c < 0x800)
        {
            out[n++] = (uint8_t)(0xC0 | (c >> 6));
            out[n++] = (uint8_t)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            out[n++] = (uint8_t)(0xE0 | (c >> 12));
            out[n++] = (uint8_t)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (uint8_t)(0x80 | (c & 0x3F));
        }
        else
        {
            out[n++] = (uint8_t)(0xF0 | (c >> 18));
            out[n++] = (uint8_t)(0x80 | ((c >> 12) & 0x3F));
            out[n++] = (uint8_t)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (uint8_t)(0x80 | (c & 0x3F));
        }
    }
    return n;
}

/* Writes ASCII text into a caller's UTF-16 buffer of the given size, null-terminated. */
static void write_utf16(uint16_t *buffer, size_t size, const char *text)
{
    size_t i;
    for (i = 0; i + 1 < size && text[i] != 0; i++)
        buffer[i] = (uint8_t)text[i];
    buffer[i] = 0;
}

static Connection *lookup(uint32_t handle)
{
    if (handle == 0 || handle > MAX_HANDLES || connections[handle - 1].socket <= 0)
        return NULL;
    return &connections[handle - 1];
}

static uint32_t call(uint32_t handle, uint8_t op, const uint8_t *data, uint32_t length,
                     uint8_t *answer, uint32_t answerSize, uint32_t *answerLength)
{
    uint32_t status;
    Connection *c = lookup(handle);
    if (c == NULL)
        return ERR_NOT_CONNECTED;
    pthread_mutex_lock(&c->lock);
    status = exchange(c->socket, op, data, length, answer, answerSize, answerLength);
    pthread_mutex_unlock(&c->lock);
    return status;
}

static uint32_t release(uint32_t handle, uint8_t op)
{
    uint32_t status = call(handle, op, NULL, 0, NULL, 0, NULL);
    pthread_mutex_lock(&tableLock);
    if (lookup(handle) != NULL)
    {
        close(connections[handle - 1].socket);
        connections[handle - 1].socket = 0;
        pthread_mutex_destroy(&connections[handle - 1].lock);
    }
    pthread_mutex_unlock(&tableLock);
    return status == ERR_NOT_CONNECTED ? 0 : status;
}

EXPORT uint32_t nrgcom_Open(const uint16_t *device, uint32_t *handle)
{
    uint8_t name[512];
    uint32_t length, status, i;
    int s;
    if (device == NULL || handle == NULL)
        return ERR_BAD_ARGUMENT;
    s = connect_standin(5000);
    if (s < 0)
        return ERR_NOT_CONNECTED;
    length = to_utf8(device, name, sizeof(name));
    status = exchange(s, OP_OPEN, name, length, NULL, 0, NULL);
    if (status != 0)
    {
        close(s);
        return status;
    }
    pthread_mutex_lock(&tableLock);
    for (i = 0; i < MAX_HANDLES; i++)
    {
        if (connections[i].socket <= 0)
        {
            connections[i].socket = s;
            pthread_mutex_init(&connections[i].lock, NULL);
            *handle = i + 1;
            pthread_mutex_unlock(&tableLock);
            return 0;
        }
    }
    pthread_mutex_unlock(&tableLock);
    close(s);
    return ERR_NOT_CONNECTED;
}

/*
 * The frame's payload length is in bytes 0-1 (big-endian), the payload follows the 8-byte header.
 * The reply frame is written back into the same buffer, which the caller sizes for the largest
 * frame or for its own request, whichever is larger.
 */
EXPORT uint32_t nrgcom_ExecuteRawMsg(uint32_t handle, uint8_t *bytes, uint32_t timeoutInMs)
{
    uint32_t length;
    (void)timeoutInMs;
    if (bytes == NULL)
        return ERR_BAD_ARGUMENT;
    length = HEADER_SIZE + (((uint32_t)bytes[0] << 8) | bytes[1]);
    return call(handle, OP_RAW, bytes, length, bytes, length > MAX_FRAME ? length : MAX_FRAME, NULL);
}

EXPORT uint32_t nrgcom_Close(uint32_t handle)
{
    return release(handle, OP_CLOSE);
}

EXPORT uint32_t nrgcom_Disconnect(uint32_t handle)
{
    return release(handle, OP_DISCONNECT);
}

/* info: the 56-byte DeviceInfoData, in the host's byte order as the managed struct reads it. */
EXPORT uint32_t nrgcom_GetEquipInfo(uint32_t handle, uint8_t *info)
{
    if (info == NULL)
        return ERR_BAD_ARGUMENT;
    return call(handle, OP_EQUIPINFO, NULL, 0, info, EQUIP_INFO_SIZE, NULL);
}

/* stats: the 15-byte RecordData (tag, code, tx, rx, duration), host byte order. */
EXPORT uint32_t nrgcom_GetConnectionStats(uint32_t handle, uint8_t *stats)
{
    if (stats == NULL)
        return ERR_BAD_ARGUMENT;
    return call(handle, OP_STATS, NULL, 0, stats, STATS_SIZE, NULL);
}

EXPORT uint32_t nrgcom_SetUserMessage(uint32_t handle, uint8_t userMessageType, uint8_t userMessageSubType,
                                      const uint16_t *message)
{
    uint8_t data[1024];
    uint32_t length;
    data[0] = userMessageType;
    data[1] = userMessageSubType;
    length = 2 + to_utf8(message, data + 2, sizeof(data) - 2);
    return call(handle, OP_USERMSG, data, length, NULL, 0, NULL);
}

EXPORT uint32_t nrgcom_ClearEquipInfoCache(uint32_t handle)
{
    return call(handle, OP_CLEARCACHE, NULL, 0, NULL, 0, NULL);
}

/*
 * Enumerates the connections the stand-in holds: restart asks it for its list, later calls walk
 * it; after the last one ERR_NO_MORE ends the caller's loop.
 */
EXPORT uint32_t nrgcom_GetNextConnection(uint8_t *protocol, uint32_t *connectionId, int32_t restart)
{
    uint32_t status = 0, length = 0;
    if (protocol == NULL || connectionId == NULL)
        return ERR_BAD_ARGUMENT;
    pthread_mutex_lock(&tableLock);
    if (restart)
    {
        int s = connect_standin(5000);
        listingCount = 0;
        listingNext = 0;
        if (s < 0)
            status = ERR_NO_MORE;
        else
        {
            status = exchange(s, OP_LIST, NULL, 0, listing, sizeof(listing), &length);
            close(s);
            if (length > sizeof(listing))
                length = sizeof(listing);
            listingCount = status == 0 ? length / 5 : 0;
        }
    }
    if (listingNext < listingCount)
    {
        *protocol = listing[listingNext * 5];
        *connectionId = get32(listing + listingNext * 5 + 1);
        listingNext++;
        status = 0;
    }
    else
        status = ERR_NO_MORE;
    pthread_mutex_unlock(&tableLock);
    return status;
}

static const char *protocol_name(uint32_t protocol)
{
    switch (protocol)
    {
    case 2: return "USB";
    case 3: return "TCPIN";
    case 4: return "TCPOUT";
    case 6: return "TUNNEL";
    default: return "DEV";
    }
}

/* Device names are "<protocol>#<connection id>", e.g. "USB#1"; name is an 80-character buffer. */
EXPORT uint32_t nrgcom_MakeDevName(uint32_t protocol, uint32_t connectionId, uint16_t *name)
{
    char text[64];
    if (name == NULL)
        return ERR_BAD_ARGUMENT;
    snprintf(text, sizeof(text), "%s#%u", protocol_name(protocol), connectionId);
    write_utf16(name, 80, text);
    return 0;
}

/* version: a 20-character buffer. */
EXPORT uint32_t nrgcom_GetCommunicationVersion(uint16_t *version)
{
    if (version == NULL)
        return ERR_BAD_ARGUMENT;
    write_utf16(version, 20, "1.0.0");
    return 0;
}

/* 0 while the stand-in accepts connections. */
EXPORT uint32_t nrgcom_ListenerActive(void)
{
    int s = connect_standin(1000);
    if (s < 0)
        return ERR_NOT_CONNECTED;
    close(s);
    return 0;
}

/* Called by the tray monitor every 10 s; the stand-in has no pending work, so it only answers
 * whether the logger stand-in is reachable. Returns quickly. */
EXPORT uint32_t nrgcom_Pump(int32_t a, uint32_t b, uint32_t c)
{
    (void)a; (void)b; (void)c;
    return nrgcom_ListenerActive();
}
