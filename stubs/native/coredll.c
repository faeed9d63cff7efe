/*
 * Stand-in for coredll.dll (the Windows CE core library), built as libcoredll.so into bin/.
 * Only the entry points the Express code imports (and the GDI calls of its GDIPlus helper), with plain
 * device answers: this is a connected Pocket PC with no window manager behind these calls, so window
 * messages reach no native window and nothing is drawn through a device context.
 * CeRunAppAtTime records each request in runappattime.txt beside this library (the application folder).
 * Strings arrive as the Mono marshaller passes them by default (UTF-8, char *).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <limits.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/sysinfo.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef uint16_t WORD;

#define TRUE 1
#define FALSE 0
#define S_OK 0
#define E_INSUFFICIENT_BUFFER ((int32_t)0x8007007A)

/* ---- power, memory, input panel ---- */

typedef struct { int32_t left, top, right, bottom; } RECT;

typedef struct {
    DWORD cbSize;
    DWORD fdwFlags;
    RECT rcVisibleDesktop;
    RECT rcSipRect;
    DWORD dwImDataSize;
    void *pvImData;
} SIPINFO;

static DWORD sip_flags = 0;

BOOL SipGetInfo(SIPINFO *info)
{
    memset(info, 0, sizeof(*info));
    info->cbSize = sizeof(*info);
    info->fdwFlags = sip_flags;
    return TRUE;
}

BOOL SipSetInfo(SIPINFO *info)
{
    sip_flags = info->fdwFlags;
    return TRUE;
}

/* Win32 MEMORYSTATUS: eight 32-bit fields; values are capped to what a 32-bit device can report. */
typedef struct {
    DWORD dwLength;
    DWORD dwMemoryLoad;
    DWORD dwTotalPhys;
    DWORD dwAvailPhys;
    DWORD dwTotalPageFile;
    DWORD dwAvailPageFile;
    DWORD dwTotalVirtual;
    DWORD dwAvailVirtual;
} MEMORYSTATUS;

static DWORD cap32(unsigned long long v)
{
    return v > INT32_MAX ? INT32_MAX : (DWORD)v;
}

void GlobalMemoryStatus(MEMORYSTATUS *ms)
{
    struct sysinfo si;
    memset(ms, 0, sizeof(*ms));
    ms->dwLength = sizeof(*ms);
    if (sysinfo(&si) == 0) {
        unsigned long long total = (unsigned long long)si.totalram * si.mem_unit;
        unsigned long long avail = (unsigned long long)(si.freeram + si.bufferram) * si.mem_unit;
        ms->dwMemoryLoad = total ? (DWORD)(100 - avail * 100 / total) : 0;
        ms->dwTotalPhys = cap32(total);
        ms->dwAvailPhys = cap32(avail);
        ms->dwTotalPageFile = cap32((unsigned long long)si.totalswap * si.mem_unit);
        ms->dwAvailPageFile = cap32((unsigned long long)si.freeswap * si.mem_unit);
        ms->dwTotalVirtual = INT32_MAX;
        ms->dwAvailVirtual = INT32_MAX;
    }
}

void SystemIdleTimerReset(void)
{
}

int PowerPolicyNotify(int policy, DWORD data)
{
    (void)policy;
    (void)data;
    return TRUE;
}

/* ---- scheduled launches ---- */

typedef struct {
    WORD wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

/* The folder this library was loaded from: bin/, the application folder. */
static void app_file(const char *name, char *out, size_t size)
{
    Dl_info info;
    char dir[PATH_MAX] = ".";
    if (dladdr((void *)&app_file, &info) && info.dli_fname) {
        strncpy(dir, info.dli_fname, sizeof(dir) - 1);
        dir[sizeof(dir) - 1] = '\0';
        strcpy(dir, dirname(dir));
    }
    snprintf(out, size, "%s/%s", dir, name);
}

/* Records "program<TAB>yyyy-mm-dd hh:mm:ss" (or "program<TAB>cancelled" for a null time). */
BOOL CeRunAppAtTime(const char *appName, const SYSTEMTIME *time)
{
    char path[PATH_MAX + 32];
    FILE *f;
    app_file("runappattime.txt", path, sizeof(path));
    f = fopen(path, "a");
    if (!f)
        return FALSE;
    if (time)
        fprintf(f, "%s\t%04u-%02u-%02u %02u:%02u:%02u\n", appName ? appName : "",
                time->wYear, time->wMonth, time->wDay, time->wHour, time->wMinute, time->wSecond);
    else
        fprintf(f, "%s\tcancelled\n", appName ? appName : "");
    fclose(f);
    return TRUE;
}

/* ---- device identity ---- */

#define SPI_GETPLATFORMTYPE 0x0101
#define SPI_GETOEMINFO 0x0102

/* uiParam is the buffer size in bytes of UTF-16 text, as the callers pass it. */
int SystemParametersInfo(unsigned int action, unsigned int uiParam, char *buffer, int winIni)
{
    const char *value;
    size_t max = uiParam / 2;
    (void)winIni;
    if (action == SPI_GETPLATFORMTYPE)
        value = "PocketPC";
    else if (action == SPI_GETOEMINFO)
        value = "Linux stand-in";
    else
        return FALSE;
    if (!buffer || max == 0 || strlen(value) >= max)
        return FALSE;
    strcpy(buffer, value);
    return TRUE;
}

/* 20 bytes derived from this machine's id and the application data, stable for both. */
int32_t GetDeviceUniqueID(const uint8_t *appData, int32_t cbAppData, int32_t version,
                          uint8_t *out, DWORD *pcbOut)
{
    char machine[128] = "";
    uint64_t h[3] = { 14695981039346656037ULL, 1099511628211ULL, 0x9E3779B97F4A7C15ULL };
    FILE *f = fopen("/etc/machine-id", "r");
    int i, k;
    (void)version;
    if (f) {
        if (!fgets(machine, sizeof(machine), f))
            machine[0] = '\0';
        fclose(f);
    }
    if (*pcbOut < 20) {
        *pcbOut = 20;
        return E_INSUFFICIENT_BUFFER;
    }
    for (k = 0; k < 3; k++) {
        for (i = 0; machine[i]; i++)
            h[k] = (h[k] ^ (uint8_t)machine[i]) * 1099511628211ULL;
        for (i = 0; i < cbAppData; i++)
            h[k] = (h[k] ^ appData[i]) * 1099511628211ULL;
        h[k] ^= h[k] >> 29;
    }
    for (i = 0; i < 20; i++)
        out[i] = (uint8_t)(h[i / 8] >> ((i % 8) * 8));
    *pcbOut = 20;
    return S_OK;
}

/* ---- windows: no native window exists behind the Mono forms ---- */

BOOL ShowWindow(void *hWnd, int nShow)
{
    (void)hWnd;
    (void)nShow;
    return FALSE;
}

intptr_t SendMessage(void *hWnd, unsigned int msg, uintptr_t wParam, intptr_t lParam)
{
    (void)hWnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}

void *GetCapture(void)
{
    return NULL;
}

void *GetWindow(void *hWnd, unsigned int cmd)
{
    (void)hWnd;
    (void)cmd;
    return NULL;
}

/* ---- GDI: objects and device contexts are kept, nothing is painted ---- */

enum { OBJ_PEN = 1, OBJ_BRUSH, OBJ_FONT, OBJ_DC, OBJ_COUNT };

typedef struct gdiobj {
    int type;
    struct gdiobj *next;
    struct gdiobj *selected[OBJ_COUNT]; /* for a DC: the object of each type selected into it */
} gdiobj;

/* Every DC starts with a stock pen, brush and font selected. */
static gdiobj stock[OBJ_COUNT] = { [OBJ_PEN] = { .type = OBJ_PEN }, [OBJ_BRUSH] = { .type = OBJ_BRUSH }, [OBJ_FONT] = { .type = OBJ_FONT } };
static gdiobj *live = NULL;
static pthread_mutex_t gdi_lock = PTHREAD_MUTEX_INITIALIZER;

/* The caller holds gdi_lock. */
static gdiobj *find(void *h)
{
    gdiobj *o;
    for (o = live; o; o = o->next)
        if (o == h)
            return o;
    return NULL;
}

static gdiobj *make(int type)
{
    gdiobj *o = calloc(1, sizeof(gdiobj));
    if (!o)
        return NULL;
    o->type = type;
    pthread_mutex_lock(&gdi_lock);
    o->next = live;
    live = o;
    pthread_mutex_unlock(&gdi_lock);
    return o;
}

/* Deletes h when it is a live object of the wanted kind (a DC, or not a DC). */
static BOOL unlink_free(void *h, int wantDC)
{
    gdiobj **p;
    BOOL done = FALSE;
    pthread_mutex_lock(&gdi_lock);
    for (p = &live; *p; p = &(*p)->next) {
        if (*p == h) {
            gdiobj *o = *p;
            if ((o->type == OBJ_DC) == wantDC) {
                *p = o->next;
                free(o);
                done = TRUE;
            }
            break;
        }
    }
    pthread_mutex_unlock(&gdi_lock);
    return done;
}

void *CreatePen(int style, int width, DWORD color)
{
    (void)style;
    (void)width;
    (void)color;
    return make(OBJ_PEN);
}

void *CreateSolidBrush(DWORD color)
{
    (void)color;
    return make(OBJ_BRUSH);
}

void *CreateCompatibleDC(void *hdc)
{
    gdiobj *dc = make(OBJ_DC);
    int t;
    (void)hdc;
    if (dc)
        for (t = OBJ_PEN; t < OBJ_COUNT; t++)
            dc->selected[t] = &stock[t];
    return dc;
}

/* Selects obj into hdc and returns the object of the same type it replaces. An object this library did
 * not make is a font (Font.ToHfont); a DC it did not make (Graphics.GetHdc) holds the stock objects. */
void *SelectObject(void *hdc, void *obj)
{
    gdiobj *dc, *o;
    int type;
    void *previous;
    if (!obj)
        return NULL;
    pthread_mutex_lock(&gdi_lock);
    dc = find(hdc);
    o = find(obj);
    if (o)
        type = o->type;
    else if (obj == &stock[OBJ_PEN] || obj == &stock[OBJ_BRUSH] || obj == &stock[OBJ_FONT])
        type = ((gdiobj *)obj)->type;
    else
        type = OBJ_FONT;
    if (type == OBJ_DC)
        previous = NULL;
    else if (!dc || dc->type != OBJ_DC)
        previous = &stock[type];
    else {
        previous = dc->selected[type];
        dc->selected[type] = obj;
    }
    pthread_mutex_unlock(&gdi_lock);
    return previous;
}

BOOL DeleteObject(void *h)
{
    return unlink_free(h, FALSE);
}

BOOL DeleteDC(void *hdc)
{
    return unlink_free(hdc, TRUE);
}

int ReleaseDC(void *hWnd, void *hdc)
{
    (void)hWnd;
    (void)hdc;
    return 1;
}

BOOL RoundRect(void *hdc, int left, int top, int right, int bottom, int width, int height)
{
    (void)hdc;
    (void)left;
    (void)top;
    (void)right;
    (void)bottom;
    (void)width;
    (void)height;
    return TRUE;
}

#define DT_WORDBREAK 0x0010
#define DT_SINGLELINE 0x0020
#define DT_CALCRECT 0x0400

/* Rough text metrics: every character is CHAR_W pixels wide and a line is LINE_H pixels high. */
#define CHAR_W 7
#define LINE_H 15

/* Returns the height of the text; with DT_CALCRECT the rectangle is set to the text's extent.
 * Only the character count is read, so the string may come in either encoding. */
int DrawText(void *hdc, const void *text, int count, RECT *rc, unsigned int format)
{
    int width = rc->right - rc->left;
    int lines, textWidth;
    (void)hdc;
    if (count < 0)
        count = text ? (int)strlen((const char *)text) : 0;
    textWidth = count * CHAR_W;
    if ((format & DT_WORDBREAK) && !(format & DT_SINGLELINE) && width > 0 && textWidth > width) {
        int perLine = width / CHAR_W > 0 ? width / CHAR_W : 1;
        lines = (count + perLine - 1) / perLine;
        textWidth = perLine * CHAR_W;
    } else {
        lines = count > 0 ? 1 : 0;
    }
    if (format & DT_CALCRECT) {
        rc->right = rc->left + textWidth;
        rc->bottom = rc->top + lines * LINE_H;
    }
    return lines * LINE_H;
}
