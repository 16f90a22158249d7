/*
 * Declares the byte-sized enums, event delegate types and interfaces that make up the vocabulary
 * of the device API in IPADLib. The enums marked Flags hold bit masks that are combined with OR
 * and tested with AND. The other enums are plain numbered choices. Each delegate pairs one event
 * with its own EventArgs type. DeviceMonitorEvents exposes device attach and remove notifications
 * through IDispatch, so COM clients can bind to them late.
 */
using System;
using System.Runtime.InteropServices;

namespace IPADLib
{
	#region Modes
	//--------------------------------------------------------------------------
	// FunctionKey Enum
	//--------------------------------------------------------------------------
	public enum FunctionKey : byte
	{
		/// <summary>
		/// Each key is stored as an ASCII letter. 'q' is 0x71, 'r' 0x72, 't' 0x74 and 'x' 0x78, so
		/// the low nibble of each value equals the matching KeyMask bit.
		/// </summary>
		Left		= (byte)'q',
		Middle		= (byte)'r',
		Right		= (byte)'t',
		Enter		= (byte)'x'
	}

	//--------------------------------------------------------------------------
	// DeviceStatus Enum
	//--------------------------------------------------------------------------
	[Flags]
	public enum DeviceStatus : byte
	{
		SysErr		= 0x80,
		NotAuth		= 0x40,
		Tamper		= 0x10,
		/// <summary>
		/// PINKey and MSRKey are two-bit fields rather than single flags. Mask the status byte with
		/// them to read a value from 0 to 3. For example, a status of 0xC6 has SysErr and NotAuth
		/// set, PINKey bits equal to 0x02, and MSRKey bits equal to 0x04. Bit 0x20 has no name.
		/// </summary>
		PINKey		= 0x03,
		MSRKey		= 0x0C
	}

	//--------------------------------------------------------------------------
	// KeyMask Enum
	//--------------------------------------------------------------------------
	[Flags]
		public enum KeyMask : byte
	{
		/// <summary>
		/// There is one bit per key, so several keys combine into one byte. For example, Left|Enter
		/// is 0x09.
		/// </summary>
		Left		= 0x01,
		Middle		= 0x02,
		Right		= 0x04,
		Enter		= 0x08
	}

	//--------------------------------------------------------------------------
	// ResponseMsg Enum
	//--------------------------------------------------------------------------
	public enum ResponseMsg : byte
	{
		TransactionType	= 0,
		AmountOk		= 1,
		/// <summary>
		/// 255 is the largest byte value, which keeps it apart from the small codes counted up from
		/// zero.
		/// </summary>
		UserMsg			= 255
	}

	//--------------------------------------------------------------------------
	// CardMsg Enum
	//--------------------------------------------------------------------------
	public enum CardMsg : byte
	{
		SwipeCardIdle		= 0,
		SwipeCard			= 1,
		PleaseSwipeCard		= 2,
		PleaseSwipeAgain	= 3
	}

	//--------------------------------------------------------------------------
	// PinMsg Enum
	//--------------------------------------------------------------------------
	public enum PinMsg : byte
	{
		EnterPin		= 0,
		EnterPinAmt		= 1,
		ReenterPINAmt	= 2,
		ReenterPIN		= 3,
		VerifyPIN		= 4
	}

	//--------------------------------------------------------------------------
	// AmountType Enum
	//--------------------------------------------------------------------------
	public enum AmountType : byte
	{
		/// <summary>
		/// No values are given, so Credit is 0 and Debit is 1.
		/// </summary>
		Credit,
		Debit
	}

	//--------------------------------------------------------------------------
	// SessionState Enum
	//--------------------------------------------------------------------------
	[Flags]
	public enum SessionState : byte
	{
		AmountSent        = 0x01,
		ExtPANSent        = 0x02,
		PANParsedFromCard = 0x04,
		CardDataAvailable = 0x08,
		/// <summary>
		/// PwrChg uses the high bit. Bits 0x10 to 0x40 are not named.
		/// </summary>
		PwrChg			  = 0x80
	}

	//--------------------------------------------------------------------------
	// Buzzer Enum
	//--------------------------------------------------------------------------
	public enum Buzzer : byte
	{
		/// <summary>
		/// None is 0, so a zero byte means no beep.
		/// </summary>
		None,
		SingleBeep,
		DoubleBeep
	}
	#endregion

	#region Delegates
	//--------------------------------------------------------------------------
	// Event Handler Delegates
	//--------------------------------------------------------------------------
	public delegate void CardRequestCompleteEventHandler(object sender, CardRequestCompleteEventArgs e);
	public delegate void DataBlockEventHandler(object sender, DataBlockCompleteEventArgs e);
	public delegate void DeviceAttachedEventHandler(object sender, DeviceMonitorEventArgs e);
	public delegate void DeviceRemovedEventHandler(object sender, DeviceMonitorEventArgs e);
	public delegate void DeviceStateChangedEventHandler(object sender, DeviceStateChangeEventArgs e);
	public delegate void DisplayCompleteEventHandler(object sender, DisplayCompleteEventArgs e);
	public delegate void GetKeyCompleteEventHandler(object sender, GetKeyCompleteEventArgs e);
	public delegate void PINRequestCompleteEventHandler(object sender, PINRequestCompleteEventArgs e);
	public delegate void SignatureCaptureEventHandler(object sender, SignatureCaptureCompleteEventArgs e);
	#endregion

	#region Interfaces
	//--------------------------------------------------------------------------
	// DeviceMonitorEvents Interface
	//--------------------------------------------------------------------------
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface DeviceMonitorEvents
	{
		/// <summary>
		/// The IDispatch attribute on this interface makes these two calls available to COM clients
		/// through late binding.
		/// </summary>
		void DeviceAttachedEvent(object sender, DeviceMonitorEventArgs e);
		void DeviceRemovedEvent(object sender, DeviceMonitorEventArgs e);
	}

	//--------------------------------------------------------------------------
	// DeviceMonitorInterface Interface
	//--------------------------------------------------------------------------
	public interface DeviceMonitorInterface
	{
		/// <summary>
		/// The handle is passed as a raw IntPtr with no type checking, so callers must supply a
		/// valid value.
		/// </summary>
		void RegisterForEvents(IntPtr aHandle);
		void Dispose();
	}
	#endregion
}
