/*
 * Stand-in for aygshell.dll (the Windows Mobile shell library), built as libaygshell.so into bin/.
 * Only the entry points the Express code imports, with plain device answers: there are no other
 * programs to close, no Today-screen plug-ins to notify, and one input mode kept for the device.
 */
#include <stdint.h>

#define S_OK 0
#define TRUE 1

static int ime_mode = 0; /* SHIME_MODE_NONE */

int SHCloseApps(int dwMemSought)
{
    (void)dwMemSought;
    return TRUE;
}

uint32_t SHOnPluginDataChange(const void *clsid)
{
    (void)clsid;
    return S_OK;
}

int SHGetImeMode(void *hWnd, int *mode)
{
    (void)hWnd;
    *mode = ime_mode;
    return S_OK;
}

int SHSetImeMode(void *hWnd, int mode)
{
    (void)hWnd;
    ime_mode = mode;
    return S_OK;
}
