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
}
