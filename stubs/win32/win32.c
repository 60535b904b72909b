/* Stand-in for the user32/gdi32 functions the client calls, for running it on Linux under mono. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>

typedef intptr_t HANDLE;

/* GetSystemMetrics: the virtual screen and the monitors, read from the X display. The connection
 * stays open: Xvfb resets when its last client leaves, which would refuse the next one. */
#define SM_CXVIRTUALSCREEN 78
#define SM_CYVIRTUALSCREEN 79
#define SM_CMONITORS 80

static pthread_mutex_t display_lock = PTHREAD_MUTEX_INITIALIZER;
static void *display;

int GetSystemMetrics(int index)
{
	void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
	if (!x11) return 0;
	void *(*openDisplay)(const char *) = dlsym(x11, "XOpenDisplay");
	int (*defaultScreen)(void *) = dlsym(x11, "XDefaultScreen");
	int (*displayWidth)(void *, int) = dlsym(x11, "XDisplayWidth");
	int (*displayHeight)(void *, int) = dlsym(x11, "XDisplayHeight");
	int (*xfree)(void *) = dlsym(x11, "XFree");
	int result = 0;
	pthread_mutex_lock(&display_lock);
	if (!display) display = openDisplay(NULL);
	if (display) {
		if (index == SM_CXVIRTUALSCREEN) result = displayWidth(display, defaultScreen(display));
		else if (index == SM_CYVIRTUALSCREEN) result = displayHeight(display, defaultScreen(display));
		else if (index == SM_CMONITORS) {
			/* One monitor unless Xinerama reports several. */
			result = 1;
			void *xinerama = dlopen("libXinerama.so.1", RTLD_LAZY);
			void *(*queryScreens)(void *, int *) = xinerama ? dlsym(xinerama, "XineramaQueryScreens") : NULL;
			int count = 0;
			void *screens = queryScreens ? queryScreens(display, &count) : NULL;
			if (screens) { xfree(screens); if (count > 0) result = count; }
		}
	}
	pthread_mutex_unlock(&display_lock);
	return result;
}

/* Device contexts: small numbered handles, each remembering the object selected into it. A new
 * one holds a stock bitmap, as a memory DC on Windows does. */
#define MAX_DCS 64
#define DC_BASE 0x1000
#define STOCK_BITMAP 0x0F00
static HANDLE selected[MAX_DCS];

static HANDLE new_dc(void)
{
	for (int i = 0; i < MAX_DCS; i++)
		if (!selected[i]) { selected[i] = STOCK_BITMAP; return DC_BASE + i; }
	return 0;
}

static HANDLE *dc(HANDLE hdc)
{
	int i = (int)(hdc - DC_BASE);
	return i >= 0 && i < MAX_DCS && selected[i] ? &selected[i] : NULL;
}

static int free_dc(HANDLE hdc)
{
	HANDLE *slot = dc(hdc);
	if (!slot) return 0;
	*slot = 0;
	return 1;
}

HANDLE GetDC(HANDLE hwnd) { return new_dc(); }
int ReleaseDC(HANDLE hwnd, HANDLE hdc) { return free_dc(hdc); }
HANDLE CreateCompatibleDC(HANDLE hdc) { return new_dc(); }
int DeleteDC(HANDLE hdc) { return free_dc(hdc); }

HANDLE SelectObject(HANDLE hdc, HANDLE object)
{
	HANDLE *slot = dc(hdc);
	if (!slot || !object) return 0;
	HANDLE old = *slot;
	*slot = object;
	return old;
}

/* Under mono, Bitmap.GetHbitmap hands out a libgdiplus image, so deleting the "bitmap" frees that
 * image. A bitmap still selected into a DC cannot be deleted, as on Windows. */
int DeleteObject(HANDLE object)
{
	if (!object) return 0;
	if (object == STOCK_BITMAP) return 1;
	for (int i = 0; i < MAX_DCS; i++)
		if (selected[i] == object) return 0;
	void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY | RTLD_NOLOAD);
	int (*disposeImage)(HANDLE) = gdiplus ? dlsym(gdiplus, "GdipDisposeImage") : NULL;
	return disposeImage && disposeImage(object) == 0;
}

/* Windows composes layered windows itself; here there is nothing to compose, so it succeeds. */
int UpdateLayeredWindow(HANDLE hwnd, HANDLE hdcDst, void *pptDst, void *psize, HANDLE hdcSrc,
	void *pptSrc, int crKey, void *pblend, int dwFlags)
{
	return 1;
}

/* Mono's windows are not Win32 windows, so no message reaches a window procedure: 0 is returned. */
HANDLE SendMessage(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 0; }
HANDLE SendMessageW(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 0; }
