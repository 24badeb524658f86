using System;
using System.Collections;

namespace SolneTia
{
	/// <summary>
	/// Detects the CD drives of the machine, from the same place the track dialog takes them,
	/// so the player and the dialog see the same drives.
	/// </summary>
	public class CDDetector
	{
		/// <summary>
		/// One upper case string a CD drive, such as "D:\", indexed by drive id
		/// </summary>
		public ArrayList PopulateDriveList()
		{
			ArrayList Drives = new ArrayList();
			foreach (char c in Ripper.CDDrive.GetCDDriveLetters())
				Drives.Add(char.ToUpper(c) + ":\\");
			return Drives;
		}
	}
}
