// STAND-IN for the outside CD library Ripper (class Ripper.CDDrive), which no package registry
// serves and which reads a real CD drive. This one has only the members that frmSelectCDTrack
// calls, and reads its one drive and disc from the environment variable STUB_CD:
//   STUB_CD=D:183000,245000,61000d   drive D with three tracks of those lengths in milliseconds,
//                                    a length followed by "d" being a data track;
//   STUB_CD=D:                       drive D with no disc;
//   unset                            no CD drive at all.
using System;

namespace Ripper
{
	public class CDDrive : IDisposable
	{
		#region " Stand-in disc "

		/// <summary> Audio data of a CD: 44,100 samples a second, 16 bits, two channels </summary>
		private const int BytesPerSecond = 176400;

		private char _Drive = '\0';
		private string[] _Tracks = new string[0];
		private bool _Ready = false;

		/// <summary> The STUB_CD setting, or null where there is no drive </summary>
		private static string Setting()
		{
			string strSetting = Environment.GetEnvironmentVariable("STUB_CD");
			if (strSetting == null || strSetting.Length < 2 || strSetting[1] != ':')
				return null;
			return strSetting.ToUpper();
		}

		#endregion

		public static char[] GetCDDriveLetters()
		{
			string strSetting = Setting();
			if (strSetting == null)
				return new char[0];
			return new char[] { strSetting[0] };
		}

		public bool Open(char Drive)
		{
			string strSetting = Setting();
			if (strSetting == null || char.ToUpper(Drive) != strSetting[0])
				return false;
			_Drive = strSetting[0];
			_Tracks = strSetting.Substring(2).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			return true;
		}

		public bool IsCDReady()
		{
			return _Drive != '\0' && _Tracks.Length > 0;
		}

		public bool Refresh()
		{
			_Ready = IsCDReady();
			return _Ready;
		}

		public int GetNumTracks()
		{
			return _Ready ? _Tracks.Length : -1;
		}

		/// <summary> The track's size as audio data, in bytes </summary>
		public int TrackSize(int Track)
		{
			long lngMS = long.Parse(_Tracks[Track - 1].TrimEnd('D'));
			return (int)(lngMS * BytesPerSecond / 1000);
		}

		public bool IsAudioTrack(int Track)
		{
			return !_Tracks[Track - 1].EndsWith("D");
		}

		public void Close()
		{
			_Drive = '\0';
			_Tracks = new string[0];
			_Ready = false;
		}

		public void Dispose()
		{
			Close();
		}
	}
}
