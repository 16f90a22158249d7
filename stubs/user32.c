/*
 * Stand-in for Windows' user32.dll and for the iPAD, a USB HID device, so that
 * src/DeviceMonitor.cs can run off Windows. It exports only what DeviceMonitor
 * calls, plus DeviceChange(), which plays the device being plugged in or
 * removed. tests/ and example/ compile it as libuser32.dll.so, the name .NET
 * probes for user32.dll on Linux.
 */
#include <errno.h>
#include <stddef.h>
#include <stdint.h>
#include <string.h>

typedef intptr_t (*WNDPROC)(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam);

typedef struct {
	uint32_t dbcc_size;
	uint32_t dbcc_devicetype;
	uint32_t dbcc_reserved;
	uint8_t dbcc_classguid[16];
	uint16_t dbcc_name[256];
} DEV_BROADCAST_DEVICEINTERFACE;

/* GUID_DEVINTERFACE_HID {4D1E55B2-F16F-11CF-88CB-001111000030}, as laid out in memory */
static const uint8_t hid_class[16] = {
	0xB2, 0x55, 0x1E, 0x4D, 0x6F, 0xF1, 0xCF, 0x11,
	0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30
};

static WNDPROC window_proc;	/* the window's procedure, none at first */
static intptr_t hid_window;	/* the window registered for HID devices, 0 when none */
static int registration;

void *RegisterDeviceNotification(intptr_t hwnd, const DEV_BROADCAST_DEVICEINTERFACE *f, uint32_t flags)
{
	if (hwnd == 0) {
		errno = 1400;	/* ERROR_INVALID_WINDOW_HANDLE */
		return NULL;
	}
	if (f->dbcc_devicetype == 5 && memcmp(f->dbcc_classguid, hid_class, 16) == 0)
		hid_window = hwnd;
	return &registration;
}

int UnregisterDeviceNotification(void *handle)
{
	hid_window = 0;
	return handle == &registration;
}

intptr_t SetWindowLongPtr(intptr_t hwnd, int index, intptr_t value)
{
	WNDPROC previous = window_proc;
	window_proc = (WNDPROC)value;
	return (intptr_t)previous;
}

intptr_t CallWindowProc(intptr_t proc, intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
	return proc ? ((WNDPROC)proc)(hwnd, msg, wparam, lparam) : 0;
}

/* Plays an iPAD at path being plugged in (attached non-zero) or removed. */
void DeviceChange(int attached, const uint16_t *path)
{
	DEV_BROADCAST_DEVICEINTERFACE b = { 0 };
	size_t n = 0;

	if (hid_window == 0)
		return;
	for (; path[n] && n < 255; n++)
		b.dbcc_name[n] = path[n];
	b.dbcc_size = offsetof(DEV_BROADCAST_DEVICEINTERFACE, dbcc_name) + 2 * (n + 1);
	b.dbcc_devicetype = 5;	/* DBT_DEVTYP_DEVICEINTERFACE */
	memcpy(b.dbcc_classguid, hid_class, 16);
	/* WM_DEVICECHANGE with DBT_DEVICEARRIVAL or DBT_DEVICEREMOVECOMPLETE */
	window_proc(hid_window, 0x0219, attached ? 0x8000 : 0x8004, (intptr_t)&b);
}
