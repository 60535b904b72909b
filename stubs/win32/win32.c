/* Stand-in for the user32/gdi32 functions the client calls, for running it on Linux under mono. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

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

/* Windows composes layered windows itself and shows a window's picture whenever the window is
 * shown; here the bitmap selected into the source DC (a libgdiplus image) is copied and drawn
 * opaque onto the window, which under mono's X11 driver is an X window. Its alpha is left out: X
 * without a compositor has no translucent windows. The last picture of each window is kept and
 * drawn again a moment after the window is mapped or exposed (after mono has painted it), until
 * the window is destroyed. */
typedef struct { int x, y, width, height; } GpRect;
/* libgdiplus fills a larger structure than these first fields (palette, properties, resolution, ...). */
typedef struct { unsigned width, height; int stride, format; void *scan0; uintptr_t reserved; char rest[128]; } GpBitmapData;
typedef struct { int type; unsigned long serial; int send_event; void *display; HANDLE window; long pad[20]; } XAnyEvent;
#define ImageLockModeRead 1
#define PixelFormat32bppARGB 0x26200A
#define ZPixmap 2
#define Expose 12
#define DestroyNotify 17
#define MapNotify 19
#define ExposureMask (1L << 15)
#define StructureNotifyMask (1L << 17)
#define MAX_LAYERED 16
#define REDRAW_DELAY_MS 150

typedef struct { HANDLE hwnd; char *pixels; unsigned width, height; long long redraw_at; } Layered;
static Layered layered[MAX_LAYERED];
static pthread_t watcher;

static long long now_ms(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec * 1000LL + t.tv_nsec / 1000000;
}

static Layered *find_layered(HANDLE hwnd)
{
	for (int i = 0; i < MAX_LAYERED; i++)
		if (layered[i].hwnd == hwnd) return &layered[i];
	return NULL;
}

/* Called with display_lock held and the display open. */
static void draw_layered(Layered *window)
{
	void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
	int (*defaultScreen)(void *) = dlsym(x11, "XDefaultScreen");
	void *(*defaultVisual)(void *, int) = dlsym(x11, "XDefaultVisual");
	int (*defaultDepth)(void *, int) = dlsym(x11, "XDefaultDepth");
	void *(*createImage)(void *, void *, unsigned, int, int, char *, unsigned, unsigned, int, int) = dlsym(x11, "XCreateImage");
	void *(*createGC)(void *, HANDLE, unsigned long, void *) = dlsym(x11, "XCreateGC");
	int (*putImage)(void *, HANDLE, void *, void *, int, int, int, int, unsigned, unsigned) = dlsym(x11, "XPutImage");
	int (*freeGC)(void *, void *) = dlsym(x11, "XFreeGC");
	int (*xfree)(void *) = dlsym(x11, "XFree");
	int (*flush)(void *) = dlsym(x11, "XFlush");
	int screen = defaultScreen(display);
	/* The image only borrows the pixels: XFree releases the structure, not the data. */
	void *image = createImage(display, defaultVisual(display, screen), defaultDepth(display, screen), ZPixmap, 0,
		window->pixels, window->width, window->height, 32, window->width * 4);
	void *gc = createGC(display, window->hwnd, 0, NULL);
	if (image && gc) putImage(display, window->hwnd, gc, image, 0, 0, 0, 0, window->width, window->height);
	if (gc) freeGC(display, gc);
	if (image) xfree(image);
	flush(display);
}

/* Reads the map, expose and destroy events of the kept windows and draws them again. */
static void *watch_layered(void *unused)
{
	void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
	int (*pending)(void *) = dlsym(x11, "XPending");
	int (*nextEvent)(void *, XAnyEvent *) = dlsym(x11, "XNextEvent");
	for (;;) {
		pthread_mutex_lock(&display_lock);
		while (pending(display)) {
			XAnyEvent event;
			nextEvent(display, &event);
			Layered *window = find_layered(event.window);
			if (!window) continue;
			if (event.type == DestroyNotify) {
				free(window->pixels);
				memset(window, 0, sizeof *window);
			} else if (event.type == Expose || event.type == MapNotify) {
				window->redraw_at = now_ms() + REDRAW_DELAY_MS;
			}
		}
		for (int i = 0; i < MAX_LAYERED; i++)
			if (layered[i].redraw_at && now_ms() >= layered[i].redraw_at) {
				layered[i].redraw_at = 0;
				draw_layered(&layered[i]);
			}
		pthread_mutex_unlock(&display_lock);
		usleep(50000);
	}
	return NULL;
}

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
	int (*selectInput)(void *, HANDLE, long) = dlsym(x11, "XSelectInput");

	unsigned width = 0, height = 0;
	imageWidth(*source, &width);
	imageHeight(*source, &height);
	GpRect rect = { 0, 0, (int)width, (int)height };
	GpBitmapData data;
	if (!width || !height || lockBits(*source, &rect, ImageLockModeRead, PixelFormat32bppARGB, &data) != 0) return 1;
	pthread_mutex_lock(&display_lock);
	if (!display) display = openDisplay(NULL);
	Layered *window = find_layered(hwnd), once = { hwnd };
	if (!window && (window = find_layered(0)) != NULL) {
		window->hwnd = hwnd;
		if (display) selectInput(display, hwnd, ExposureMask | StructureNotifyMask);
		if (!watcher) pthread_create(&watcher, NULL, watch_layered, NULL);
	}
	/* With more windows than are kept, this one is drawn now only. */
	if (!window) window = &once;
	window->pixels = realloc(window->pixels, (size_t)width * height * 4);
	window->width = width;
	window->height = height;
	for (unsigned row = 0; row < height; row++)
		memcpy(window->pixels + (size_t)row * width * 4, (char *)data.scan0 + (size_t)row * data.stride, (size_t)width * 4);
	if (display) draw_layered(window);
	free(once.pixels);
	pthread_mutex_unlock(&display_lock);
	unlockBits(*source, &data);
	return 1;
}

/* Mono's windows are not Win32 windows, so no message reaches a window procedure: 0 is returned. */
HANDLE SendMessage(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 0; }
HANDLE SendMessageW(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 0; }
