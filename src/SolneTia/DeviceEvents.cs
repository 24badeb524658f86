using System;

namespace SolneTia
{
	/// <summary>
	/// This is the open device event arguments 
	///  -> DeviceName (Device type) (CD, WAV);
	///  -> DeviceDetails () (c:, d:, e:)
	/// </summary>
	public class OpenDeviceEventArgs : EventArgs
	{
		/// <summary>
		/// The device type, which is "CD" for this class.
		/// </summary>
		public readonly string DeviceName;
		/// <summary>
		/// The lowercase drive letter without the colon, for example "d".
		/// </summary>
		public readonly string DeviceDetails;
		public OpenDeviceEventArgs(string devicename, string details)
		{
			this.DeviceName = devicename;
			this.DeviceDetails = details;
		}
	}

	/// <summary>
	/// This is the play device event arguments 
	/// </summary>
	public class PlayDeviceEventArgs : EventArgs
	{
		/// <summary>
		/// Carries no data; the device's properties give the current state.
		/// </summary>
		public PlayDeviceEventArgs()
		{
		}
	}

	/// <summary>
	/// This is the pause device event arguments 
	/// </summary>
	public class PauseDeviceEventArgs : EventArgs
	{
		public PauseDeviceEventArgs()
		{
		}
	}
	/// <summary>
	/// This is the stop device event arguments 
	/// </summary>
	public class StopDeviceEventArgs : EventArgs
	{
		public StopDeviceEventArgs()
		{
		}
	}
	/// <summary>
	/// This is the close device event arguments 
	/// </summary>
	public class CloseDeviceEventArgs : EventArgs
	{
		public CloseDeviceEventArgs()
		{
		}
	}

	/// <summary>
	/// This is the status event arguments 
	/// </summary>
	public class StatusEventArgs : EventArgs
	{
		/// <summary>
		/// The position of the current track in milliseconds when the status changed.
		/// </summary>
		public readonly ulong PositionMS;
		public StatusEventArgs(ulong positionms)
		{
			this.PositionMS = positionms;
		}
	}

	/// <summary>
	/// This is the error event arguments 
	///  -> ErrorCode (the MCI error code, or -1 for an answer that could not be read)
	///  -> ErrorText (the device's message)
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
		/// <summary>
		/// The MCI error code; -1 when the device answered with a value that could not be read.
		/// </summary>
		public readonly long ErrorCode;
		/// <summary>
		/// The text that tells of the error.
		/// </summary>
		public readonly string ErrorText;
		public ErrorEventArgs(long errorcode, string text)
		{
			this.ErrorCode = errorcode;
			this.ErrorText = text;
		}
	}
}
