using System;
using System.Runtime.InteropServices;

namespace IPADLib.Example
{
	//--------------------------------------------------------------------------
	// Program Class
	//--------------------------------------------------------------------------
	// Watches for the iPAD with a DeviceMonitor. Off Windows, stubs/user32.c
	// stands in for the window and the device, and DeviceChange plays them.

	class Program
	{
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		static extern void DeviceChange(int attached, string path);

		const string HidPath = @"\\?\HID#VID_0801&PID_0011#";

		static void Main()
		{
			DeviceMonitor monitor = new DeviceMonitor();
			monitor.DeviceAttachedEvent += (sender, e) => Console.WriteLine("DeviceAttachedEvent: " + e.DevicePath);
			monitor.DeviceRemovedEvent += (sender, e) => Console.WriteLine("DeviceRemovedEvent: " + e.DevicePath);

			// Registering with no window is expected to throw, so the IPADException is caught and
			// printed instead of ending the program.
			try
			{
				monitor.RegisterForEvents(IntPtr.Zero);
			}
			catch (IPADException ex)
			{
				Console.WriteLine("IPADException: " + ex.Message);
			}

			// Path "1" is attached then removed, while path "2" stays attached when the monitor is
			// disposed.
			monitor.RegisterForEvents(new IntPtr(1));
			DeviceChange(1, HidPath + "1");
			DeviceChange(1, HidPath + "2");
			DeviceChange(0, HidPath + "1");
			monitor.Dispose();
		}
	}
}
