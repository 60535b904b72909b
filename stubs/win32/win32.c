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

/* Windows composes layered windows itself; here the bitmap selected into the source DC (a
 * libgdiplus image) is drawn opaque onto the window, which under mono's X11 driver is an X window.
 * Its alpha is left out: X without a compositor has no translucent windows. */
typedef struct { int x, y, width, height; } GpRect;
typedef struct { unsigned width, height; int stride, format; void *scan0; uintptr_t reserved; } GpBitmapData;
#define ImageLockModeRead 1
#define PixelFormat32bppARGB 0x26200A
#define ZPixmap 2

int UpdateLayeredWindow(HANDLE hwnd, HANDLE hdcDst, void *pptDst, void *psize, HANDLE hdcSrc,
	void *pptSrc, int crKey, void *pblend, int dwFlags)
{
	HANDLE *source = dc(hdcSrc);
	void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY | RTLD_NOLOAD);
	void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
	if (!source || *source == STOCK_BITMAP || !gdiplus || !x11) return 1;
	int (*imageWidth)(HANDLE, unsigned *) = dlsym(gdiplus, "GdipGetImageWidth");
	int (*imageHeight)(HANDLE, unsigned *) = dlsym(gdiplus, "GdipGetImageHeight");
	int (*lockBits)(HANDLE, GpRect *, unsigned, int, GpBitmapData *) = dlsym(gdiplus, "GdipBitmapLockBits");
	int (*unlockBits)(HANDLE, GpBitmapData *) = dlsym(gdiplus, "GdipBitmapUnlockBits");
	void *(*openDisplay)(const char *) = dlsym(x11, "XOpenDisplay");
	int (*defaultScreen)(void *) = dlsym(x11, "XDefaultScreen");
	void *(*defaultVisual)(void *, int) = dlsym(x11, "XDefaultVisual");
	int (*defaultDepth)(void *, int) = dlsym(x11, "XDefaultDepth");
	void *(*createImage)(void *, void *, unsigned, int, int, char *, unsigned, unsigned, int, int) = dlsym(x11, "XCreateImage");
	void *(*createGC)(void *, HANDLE, unsigned long, void *) = dlsym(x11, "XCreateGC");
	int (*putImage)(void *, HANDLE, void *, void *, int, int, int, int, unsigned, unsigned) = dlsym(x11, "XPutImage");
	int (*freeGC)(void *, void *) = dlsym(x11, "XFreeGC");
	int (*xfree)(void *) = dlsym(x11, "XFree");
	int (*flush)(void *) = dlsym(x11, "XFlush");

	unsigned width = 0, height = 0;
	imageWidth(*source, &width);
	imageHeight(*source, &height);
	GpRect rect = { 0, 0, (int)width, (int)height };
	GpBitmapData data;
	if (!width || !height || lockBits(*source, &rect, ImageLockModeRead, PixelFormat32bppARGB, &data) != 0) return 1;
	pthread_mutex_lock(&display_lock);
	if (!display) display = openDisplay(NULL);
	if (display) {
		int screen = defaultScreen(display);
		/* The image only borrows the pixels: XFree releases the structure, not the data. */
		void *image = createImage(display, defaultVisual(display, screen), defaultDepth(display, screen), ZPixmap, 0,
			data.scan0, width, height, 32, data.stride);
		void *gc = createGC(display, hwnd, 0, NULL);
		if (image && gc) putImage(display, hwnd, gc, image, 0, 0, 0, 0, width, height);
		if (gc) freeGC(display, gc);
		if (image) xfree(image);
		flush(display);
	}
	pthread_mutex_unlock(&display_lock);
	unlockBits(*source, &data);
	return 1;
}

/* Mono's windows are not Win32 windows, so no message reaches a window procedure: 0 is returned. */
HANDLE SendMessage(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 0; }
HANDLE SendMessageW(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 0; }
