/* Stand-in for Windows' User32.dll (GetDC/ReleaseDC only), so that BarCode.GetMetafile runs under Mono.
   It is not the Windows library: GetDC hands out a handle of its own, ReleaseDC takes it back. */
#include <stdint.h>

static int32_t g_nDC;

void *GetDC(void *hWnd)
{
	(void)hWnd;
	return &g_nDC;
}

int32_t ReleaseDC(void *hWnd, void *hDC)
{
	(void)hWnd;
	return hDC == &g_nDC ? 1 : 0;
}
