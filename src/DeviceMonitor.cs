/*
 * Subscribes a window to arrival and removal notices for HID device interfaces and turns them into
 * .NET events. RegisterForEvents first registers the notification filter for the window handle. It
 * then replaces the window's procedure with WindowProc and saves the old one. WindowProc reads the
 * broadcast header from each WM_DEVICECHANGE message, raises DeviceAttachedEvent or
 * DeviceRemovedEvent with the device path, and passes every message on to the saved procedure.
 * Dispose restores the saved procedure and unregisters, and it does nothing unless
 * RegisterForEvents succeeded first.
 */
using System;
using System.Runtime.InteropServices;

namespace IPADLib
{
	#region DeviceMonitor Class
	//--------------------------------------------------------------------------
	// DeviceMonitor Class
	//--------------------------------------------------------------------------
	// Tells the window given to RegisterForEvents, and so its program, when a
	// HID device such as the iPAD is plugged in or removed.

	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(DeviceMonitorEvents))]
	public class DeviceMonitor : DeviceMonitorInterface
	{
		/// <summary>
		/// Both events are raised from inside WindowProc, so handlers run on the thread that
		/// dispatches the window's messages.
		/// </summary>
		public event DeviceAttachedEventHandler DeviceAttachedEvent;
		public event DeviceRemovedEventHandler DeviceRemovedEvent;

		const int GWLP_WNDPROC = -4;
		const int WM_DEVICECHANGE = 0x0219;
		const int DBT_DEVICEARRIVAL = 0x8000;
		const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
		const int DBT_DEVTYP_DEVICEINTERFACE = 5;
		const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
		static readonly Guid GUID_DEVINTERFACE_HID = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");

		delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// The layout puts size at offset 0, device type at 4, reserved at 8, the class GUID at 12
		/// and the name at 28. The name is a null-terminated UTF-16 string that runs past the
		/// struct, so the single char only marks where it begins. Marshal.SizeOf gives 4+4+4+16+2 =
		/// 30, padded to 32.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct DEV_BROADCAST_DEVICEINTERFACE
		{
			public int dbcc_size;
			public int dbcc_devicetype;
			public int dbcc_reserved;
			public Guid dbcc_classguid;
			public char dbcc_name;
		}

		/// <summary>
		/// The window whose procedure was replaced, which Dispose needs in order to restore it.
		/// </summary>
		IntPtr mHandle;
		/// <summary>
		/// Zero until RegisterForEvents succeeds and again after Dispose, so Dispose uses it to
		/// tell whether there is anything to undo.
		/// </summary>
		IntPtr mNotification;
		/// <summary>
		/// The procedure in place before the replacement; WindowProc forwards to it and Dispose
		/// puts it back.
		/// </summary>
		IntPtr mPrevWndProc;
		WndProc mWndProc;	// kept alive while the window calls it

		//--------------------------------------------------------------------------
		// RegisterForEvents Method
		//--------------------------------------------------------------------------
		public void RegisterForEvents(IntPtr aHandle)
		{
			DEV_BROADCAST_DEVICEINTERFACE filter = new DEV_BROADCAST_DEVICEINTERFACE();
			filter.dbcc_size = Marshal.SizeOf(filter);
			filter.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
			filter.dbcc_classguid = GUID_DEVINTERFACE_HID;
			// If registration fails, the exception is thrown before the window is touched and
			// mNotification stays zero, so Dispose remains a no-op.
			mNotification = RegisterDeviceNotification(aHandle, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);
			if (mNotification == IntPtr.Zero)
				throw IPADException.GenerateWithWinError("RegisterDeviceNotification failed");

			mHandle = aHandle;
			mWndProc = new WndProc(WindowProc);
			// SetWindowLongPtr returns the procedure it replaces, which is saved for forwarding
			// and later restoring.
			mPrevWndProc = SetWindowLongPtr(aHandle, GWLP_WNDPROC, Marshal.GetFunctionPointerForDelegate(mWndProc));
		}

		//--------------------------------------------------------------------------
		// Dispose Method
		//--------------------------------------------------------------------------
		public void Dispose()
		{
			if (mNotification == IntPtr.Zero)
				return;
			// Putting the original procedure back stops the window from calling mWndProc.
			SetWindowLongPtr(mHandle, GWLP_WNDPROC, mPrevWndProc);
			UnregisterDeviceNotification(mNotification);
			// Clearing the handle makes a second Dispose return early.
			mNotification = IntPtr.Zero;
		}

		//--------------------------------------------------------------------------
		// WindowProc Method
		//--------------------------------------------------------------------------
		IntPtr WindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			// WM_DEVICECHANGE can arrive without a structure, so a zero lParam is skipped.
			// Otherwise the int at offset 4 is the device type, and only interface broadcasts are
			// read further.
			if (msg == WM_DEVICECHANGE && lParam != IntPtr.Zero
				&& Marshal.ReadInt32(lParam, 4) == DBT_DEVTYP_DEVICEINTERFACE)
			{
				// Reads the UTF-16 path starting at offset 28 up to its null terminator.
				string path = Marshal.PtrToStringUni(lParam + (int)Marshal.OffsetOf(typeof(DEV_BROADCAST_DEVICEINTERFACE), "dbcc_name"));
				// Other wParam values raise no event but still reach the forwarding call below.
				if (wParam.ToInt64() == DBT_DEVICEARRIVAL)
					DeviceAttachedEvent?.Invoke(this, new DeviceMonitorEventArgs(path));
				else if (wParam.ToInt64() == DBT_DEVICEREMOVECOMPLETE)
					DeviceRemovedEvent?.Invoke(this, new DeviceMonitorEventArgs(path));
			}
			// Every message, handled or not, goes on to the previous procedure so the window keeps
			// its normal behaviour.
			return CallWindowProc(mPrevWndProc, hWnd, msg, wParam, lParam);
		}

		#region user32
		/// <summary>
		/// SetLastError keeps the failure code readable for GenerateWithWinError.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, ref DEV_BROADCAST_DEVICEINTERFACE filter, int flags);

		[DllImport("user32.dll")]
		static extern bool UnregisterDeviceNotification(IntPtr handle);

		// 32-bit user32 has no SetWindowLongPtr: there it is SetWindowLong
		static IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
		{
			// An 8-byte IntPtr means a 64-bit process, where the Ptr entry point exists.
			return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, nIndex, dwNewLong) : SetWindowLong(hWnd, nIndex, dwNewLong);
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SetWindowLongPtr")]
		static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
		#endregion
	}
	#endregion
}
