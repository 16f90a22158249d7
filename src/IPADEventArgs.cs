/*
 * Event argument types for the library's events. Only DeviceMonitorEventArgs carries data: the
 * device path given to its constructor, exposed as a read-only property. The other classes add no
 * members to EventArgs.
 */
using System;

namespace IPADLib
{
	#region EventArgs
	//--------------------------------------------------------------------------
	// Event Argument Classes
	//--------------------------------------------------------------------------
	public class CardRequestCompleteEventArgs : EventArgs
	{
	}

	public class DataBlockCompleteEventArgs : EventArgs
	{
	}

	public class DeviceMonitorEventArgs : EventArgs
	{
		public DeviceMonitorEventArgs(string aDevicePath)
		{
			DevicePath = aDevicePath;
		}

		/// <summary>
		/// Set only by the constructor, with the path WindowProc read from the broadcast.
		/// </summary>
		public string DevicePath { get; }
	}

	public class DeviceStateChangeEventArgs : EventArgs
	{
	}

	public class DisplayCompleteEventArgs : EventArgs
	{
	}

	public class GetKeyCompleteEventArgs : EventArgs
	{
	}

	public class PINRequestCompleteEventArgs : EventArgs
	{
	}

	public class SignatureCaptureCompleteEventArgs : EventArgs
	{
	}
	#endregion
}
