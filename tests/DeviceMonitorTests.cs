/*
 * Drives DeviceMonitor through the DeviceChange import, using window handle 1, and records what
 * its events report. One test checks that an attach and a removal arrive in order with their path,
 * and that a change after Dispose is not reported. The other checks that registering with a zero
 * handle throws IPADException carrying the Windows error.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

namespace IPADLib.Tests
{
	public class DeviceMonitorTests
	{
		const string Path = @"\\?\HID#VID_0801&PID_0011#1";

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		static extern void DeviceChange(int attached, string path);

		[Fact]
		public void ReportsAttachAndRemovalUntilDisposed()
		{
			List<string> events = new List<string>();
			DeviceMonitor monitor = new DeviceMonitor();
			monitor.DeviceAttachedEvent += (sender, e) => events.Add("attached " + e.DevicePath);
			monitor.DeviceRemovedEvent += (sender, e) => events.Add("removed " + e.DevicePath);
			monitor.RegisterForEvents(new IntPtr(1));
			DeviceChange(1, Path);
			DeviceChange(0, Path);
			monitor.Dispose();
			// Sent after Dispose, so it must not appear in the list.
			DeviceChange(1, Path);
			Assert.Equal(new[] { "attached " + Path, "removed " + Path }, events);
		}

		[Fact]
		public void RegisterWithoutWindowThrowsWithWinError()
		{
			IPADException ex = Assert.Throws<IPADException>(() => new DeviceMonitor().RegisterForEvents(IntPtr.Zero));
			// The message is Msg: with the text, then WinEr: with the eight-digit error code.
			Assert.Equal("Msg:RegisterDeviceNotification failed WinEr:00000578", ex.Message);
		}
	}
}
