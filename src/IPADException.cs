using System;

namespace IPADLib
{
	#region IPADException Class
	//--------------------------------------------------------------------------
	// IPADException Class
	//--------------------------------------------------------------------------
	// Exceptions derive from ApplicationException, which derives from the Exception 
	// class. The Exception class has four constructors. 
	// A default constructor. //
	// A constructor that takes a string for the message parameter. //
	// A constructor that takes a string for the message parameter 
	// and an Exception class for the InnerException parameter. //
	// A constructor that takes SerializationInfo and StreamingContext objects 
	// for serializing the exception object.

	public class IPADException : ApplicationException
	{
		public IPADException( string strMessage ) : base( strMessage )
		{
		}

		//--------------------------------------------------------------------------
		// GenerateWithWinError Method
		//--------------------------------------------------------------------------
		static public IPADException GenerateWithWinError(string strMessage)
		{	
			// Marshal.GetLastWin32Error only reflects a P/Invoke call declared with
			// SetLastError=true, so call this right after the failing call, before any other
			// interop call. Error 5 formats as "WinEr:00000005".
			return new IPADException(String.Format("Msg:{0} WinEr:{1:X8}",strMessage,System.Runtime.InteropServices.Marshal.GetLastWin32Error()));
		}

		//--------------------------------------------------------------------------
		// GenerateError Method
		//--------------------------------------------------------------------------
		static public IPADException GenerateError(string strMessage)
		{	
			// Uses the same "Msg:" prefix as GenerateWithWinError, so both kinds of message start
			// alike.
			return new IPADException(String.Format("Msg:{0}",strMessage));
		}
	}
	#endregion
}
//
// End Of File
