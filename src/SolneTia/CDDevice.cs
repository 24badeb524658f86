using System;
using System.Collections;

namespace SolneTia
{
	/// <summary>
	/// Class extension of the GeneralDevice, specific functionality for the compact disk device
	/// To include in code: SolneTia.cs
	/// </summary>
	public class CDDevice : GeneralDevice
	{
		#region CD DEVICE ENUMERATIONS
		/// <summary>
		/// The MS format is used for position and length arithmetic, and TMSF for track-based play
		/// commands; the methods below switch between them around each query.
		/// </summary>
		public enum TimeFormat			{	MS /* milliseconds */, MSF /*m s frames*/, TMSF /* tracks m s frames */ }
		private enum MediaOption		{	Length, Tracks, CurrentPosition, TrackLength } 
		public enum SeekOption			{	Play, Seek } 
		#endregion

		#region CD DEVICE PRIVATE VARIABLES
		/// <summary> Available drives in the machinery </summary>
		private ArrayList			_Drives = null;
		/// <summary> Tracklist collection [if absent, then not available, [e.g. data cds ...] 
		/// Slot contains Hashtable(_TotalTracks)[ /key == trackID value == length of the track (Milliseconds]] </summary>
		private Hashtable			_Tracks = new Hashtable();
		/// <summary> Total number of tracks </summary>
		private int					_TotalTracks = 0;
		/// <summary> Currently playing track </summary>
		private int					_CurrentTrack = 0;
		/// <summary> Current reading drive </summary>
		private int					_CurrentDrive = -1;
		/// <summary> Auto Play next file </summary>
		private bool				_AutoPlayNextTrack = false;
		#endregion

		#region INITIALIZE THE CLASS
		/// <summary> Class constructor, initializes all which is needed. Also detect the drives available in the system</summary>
		public CDDevice() : base()
		{
			// Set default values for the 'empty status'
			_TotalTracks			= 0;	// No total tracks read
			// Zero means no track is selected, and CheckDeviceReady treats it as not ready.
			_CurrentTrack			= 0;	// Cur track = 0 => no track info
			_CurrentDrive			= -1;	// Invalid drive id
			this._AutoPlayNextTrack	= false;// Do not auto play next track

			// Detect drives
			CDDetector	Detector	= new CDDetector();
			// Drive strings are indexed by drive id; only their first character is used as the
			// drive letter.
			_Drives					= Detector.PopulateDriveList();
		}
		#endregion
		
		#region GLOBAL PUBLIC PROPERTIES
		/// <summary> Current Drive Id (as it happend in the .Net framework CDDetector() Class) </summary>
		public int CurrentDriveId	{ get { return this._CurrentDrive; } }

		/// <summary> The current drive name </summary>
		public string CurrentDriveName		
		{ 
			get 
			{ 
				if (!CheckDeviceReady()) 
					return "";
				// Precondition: the readiness check above guarantees _CurrentDrive is a valid
				// index into _Drives.
				return ((string)_Drives[_CurrentDrive]).Substring(0, 1).ToLower();
			} 
		}

		/// <summary> An arrayList of available drives </summary>
		public ArrayList Drives		{ get { return this._Drives; } }

		/// <summary> Total number of tracks in the current CD </summary>
		public int TotalTracks		{ get { return this._TotalTracks; } }

		/// <summary> Current track in the CD </summary>
		public int CurrentTrack		{ get { return this._CurrentTrack; } }

		/// <summary> The TOTAL duration of the CD in Milliseconds </summary>
		public ulong TotalCDDuration	
		{ 
			get 
			{ 
				if (!CheckDeviceReady()) 
					return 0;
				// Passing _TotalTracks + 1 sums every track; three tracks of 1000, 2000 and 3000
				// ms give 6000.
				return this.GetDurationUpToTrack(this._TotalTracks + 1); 
			}
		}

		/// <summary> Auto Play next file </summary>
		public bool AutoPlayNextTrack	{ get { return this._AutoPlayNextTrack; } set { this._AutoPlayNextTrack = value; } }

		/// <summary> The Tracks collection/array (for all users; do not change the tracks themselfs!) </summary>
		public Hashtable Tracks { get { return _Tracks; } }
		#endregion

		#region REFRESH STATUS PARENT FUNCTIONALITY (ADDITIONS USING BASE)
		/// <summary>
		/// This one includes audio CD track pausing/playing functionality
		/// </summary>
		public override bool RefreshStatus()
		{
			// Base
			if (!base.RefreshStatus()) 
				return false;
			// Handle track changing
			if (_AutoPlayNextTrack 
				&& this.StatusPlay == PlayStatus.Playing 
				&& this.PositionSeconds >= this.DurationSeconds)
			{
				// If seek true, then seek else stop
				if (this._CurrentTrack < this._TotalTracks)
					this.NextTrack();
				else
					this.Stop();
			}
			// Comparing whole seconds lets a track that is within a second of its end count as
			// finished for the automatic advance.
			return true;
		}
		#endregion

		#region SOUND RELATED PROPERTIES - RIGHT, LEFT, ALL, TREBLE, BASS
		/// <summary>
		/// "cd" is the alias the drive is opened under in OpenCD.
		/// </summary>
		protected override bool SetVolumeRight	(int Volume) {	return this.SetVolumeForDevice(Volume, "cd", "right");	}
		protected override bool SetVolumeLeft	(int Volume) {	return this.SetVolumeForDevice(Volume, "cd", "left");	}
		protected override bool SetVolumeAll	(int Volume) {	return this.SetVolumeForDevice(Volume, "cd", "");		}
		protected override bool SetVolumeTreble	(int Volume) {	return this.SetVolumeForDevice(Volume, "cd", "treble");	}
		protected override bool SetVolumeBass	(int Volume) {	return this.SetVolumeForDevice(Volume, "cd", "bass");	}
		protected override bool SetVolumeBalance(int Volume) {	return this.SetVolumeBalanceForDevice(Volume, "cd");	}
		protected override bool SetMutedAll		(bool Muted) {	return this.SetMutedForDevice(Muted, "cd", "");			}
		protected override bool SetMutedLeft	(bool Muted) {	return this.SetMutedForDevice(Muted, "cd", "left");		}
		protected override bool SetMutedRight	(bool Muted) {	return this.SetMutedForDevice(Muted, "cd", "right");	}
		#endregion
		
		#region MCI COMMANDS EXECUTION RESPONSIBLE FUNCTIONS
		/// <summary>
		/// Check if the device is ready and has all imporatnt parameters so far set
		/// 2004-11-30 : DO NOT USE stopped as a parameter, because drive can be ready, but not be 'opened'!
		/// This function fixes the "x events fired" for the playing CD music for first execution.
		/// Also it helps to distinguish in realtime between the media reader updates, if CD is opened
		/// but not located properly ...
		/// </summary>
		public override bool CheckDeviceReady ()
		{
			// Basic checks
			if (!base.CheckDeviceReady()) 
				return false;
			if (this._Drives == null || this._Drives.Count < 1) 
				return false;
			// The cheap field checks come before the media query, so an unopened device never
			// sends an MCI status command.
			if (this._TotalTracks == 0 || this._CurrentTrack == 0 || this._CurrentDrive < 0 || this._Tracks.Count < 1) 
				return false;
			// Check media
			if (!this.CDMediaStatus())
				return false;
			// Normal return
			return true;
		}

		/// <summary>
		/// Implementation of the play function
		/// </summary>
		protected override bool ExecutePlay()
		{
			if (this.CheckDeviceReady())
			{
				// Check if paused
				if (this.StatusPlay == PlayStatus.Paused)
				{
					// The position is captured first because PlayTrack restarts the track and
					// raises a play event whose refresh overwrites it.
					ulong nP = this.PositionMS;
					// Unpause now the same track but the previous position
					// NOTE: we have to play track first, and seek to the position then, otherwise we will
					// seek to 0 position ...
					if (this.PlayTrack(this._CurrentTrack))
						return MovePosition(nP, this._CurrentTrack);
				}
				else
				{
					// Play normal the current track at first
					if (this.PlayTrack(this._CurrentTrack))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Implementation of the pause function
		/// </summary>
		protected override bool ExecutePause()
		{
			if (this.CheckDeviceReady())
			{
				ulong nP = this.PositionMS;
				// Check current status, if playing, then we can pause the device, if paused, unpause/play it
				if (this.StatusPlay == PlayStatus.Playing)
				{
					string Command = "pause cd";
					if (this.ExecuteMciAction(Command))
					{
						this.OnPauseDevice(new PauseDeviceEventArgs());
						return true;
					}
				}
				else if (this.StatusPlay == PlayStatus.Paused)
				{
					if (this.PlayTrack(this._CurrentTrack))
						return MovePosition(nP, this._CurrentTrack);
				}
				else
					return true;
			}
			return false;
		}

		/// <summary>
		/// Implementation of the stop function
		/// </summary>
		protected override bool ExecuteStop()
		{
			if (this.CheckDeviceReady())
			{
				string Command = "stop cd";
				if (this.ExecuteMciAction(Command))
				{
					// Go back to the beggining of the track
					Command = "seek cd to start";
					// A failed rewind is ignored, and the stop still counts as successful.
					this.ExecuteMciAction(Command);
					this.OnStopDevice(new StopDeviceEventArgs());
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// This function seeks to a new position but it handles also the track transitions
		/// </summary>
		protected override bool SeekNewPositionForDevice(ulong NewPositionMS)
		{
			return this.MovePosition(NewPositionMS, this._CurrentTrack);
		}			

		/// <summary>
		/// To calculate the duration of the current track (for the CD device it is the current track duration)
		/// return true also if devise is not ready! [default MS(0) duration]
		/// </summary>
		protected override bool CalculateDuration()
		{
			if (!this.CheckDeviceReady()) 
			{
				SetDuration(0);
				return true;
			} 
			else if (this._Tracks.ContainsKey(this._CurrentTrack))
			{
				// Track lengths are stored as ulong milliseconds, keyed by the track number
				// starting at 1.
				SetDuration(Convert.ToUInt64(this._Tracks[this._CurrentTrack]));
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// To calculate the position of the current track (for the CD device it is ONLY the
		/// position of the currently playing or paused track, not the overal
		/// position within the whole CD.
		/// If some problem raised:
		///		- CHECK IF THERE IS A CD IN THE DRIVE (mci media present)
		///		- THEN CHECK IF THE TRACK COUNT HAS BEEN MODIFIED (MUST BE READ AGAIN)
		/// Return true also if devise is not ready! [default position MS(0)]
		/// </summary>
		protected override bool CalculatePosition()
		{
			if (!this.CheckDeviceReady()) 
			{
				SetPosition(0);
				return true;
			}
			else
			{
				ulong nPosition;
				// The position query switches the device to MS format, so the answer is the
				// absolute disc position in milliseconds.
				if (!CDMediaInfo(MediaOption.CurrentPosition, 0, out nPosition)) 
					return false;
				// Calculating the offset which SHOULD be added to the media
				ulong offset = 0;
				// Going down to the proper one, adding durations
				for(int i=1; i <= this._TotalTracks; i++)
				{
					// Tracks of 1000 and 2000 ms with absolute position 1500: track 1 ends at
					// 1000, so the current track becomes 2 with a position of 500.
					ulong el = offset + (ulong)_Tracks[i];
					if (nPosition < el) 
					{
						this._CurrentTrack = i; 
						SetPosition(nPosition - offset);
						break;
					}
					// Next times offset
					offset = el;
				}
				// If the position lies past the last track end, neither the track nor the position
				// changes, yet the method still reports success.
				return true;
			} 
		}
		#endregion

		#region CD DEVICE - PARENT FUNCTIONS TO BE IMPLEMENTED
		/// <summary>
		/// To OPEN THE DATACD and return true or false for the success of the operation
		/// </summary>
		protected override bool OpenDevice ()
		{
			// This resets the CD fields; OpenCD calls it first so a drive that was already open is
			// closed before another is opened.
			if (this.CheckDeviceReady()) 
				this.CloseDevice();
			// Finally, nothing to do here!
			this._TotalTracks = 0;
			this._CurrentTrack = 0;
			this._CurrentDrive = -1;
			this._Tracks.Clear();
			return true;
		}

		/// <summary>
		/// To OPEN THE CD and return true or false for the success of the operation
		/// </summary>
		public bool OpenCD(string CDDeviceDrive)
		{
			// Convert the drive
			CDDeviceDrive = CDDeviceDrive.ToUpper();
			// The match is an exact, case-sensitive comparison against the upper-cased argument,
			// so the argument must be written exactly as the drive list holds it.
			int CDDeviceId = this._Drives.IndexOf(CDDeviceDrive);
			// Not found
			if (CDDeviceId < 0) 
				return false;
			// Else return from the implementation
			return this.OpenCD(CDDeviceId);
		}			

		/// <summary>
		/// To OPEN THE CD and return true or false for the success of the operation
		/// </summary>
		public bool OpenCD(int CDDeviceId)
		{
			// First close the device
			this.OpenDevice();

			// Sure validity?
			if (CDDeviceId < 0 || CDDeviceId >= this._Drives.Count) 
				return false;
			// Get drive letter / lowercase letter
			string cDrive = ((string)this._Drives[CDDeviceId]).Substring(0, 1).ToLower();
			
			// Open device ...
			string Command = "open " + cDrive + ":\\ type cdaudio alias cd";
			// The alias "cd" is fixed, so only one drive can be open per process through this
			// class.
			if (!this.ExecuteMciAction(Command)) 
				return false;
			// Set the time format to TMSF; on failure the opened alias is closed again
			if (!this.SetTimeFormat(TimeFormat.TMSF)) 
			{
				this.ExecuteMciAction("close cd");
				return false;
			}
			// Report operation ok
			this._CurrentDrive = CDDeviceId;

			// [Check CD is available -> else error, and close the opened alias]
			if (!this.NewDiskInit()) 
			{
				this.ExecuteMciAction("close cd");
				return false;
			}

			// Finally, announce device ready
			OnOpenDevice(new OpenDeviceEventArgs("CD", cDrive));
			// OnOpenDevice runs only after the track table is filled, so its refresh sees a ready
			// device.
			return true;
		}

		/// <summary>
		/// To CLOSE THE CD and return true or false for the success of the operation
		/// </summary>
		public override bool CloseDevice ()
		{
			if (this.CheckDeviceReady())
			{
				// The stop runs before close while the alias is still valid.
				if (this.StatusPlay != PlayStatus.Stopped) this.ExecuteStop();
				string Command = "close cd";
				if (!this.ExecuteMciAction(Command))
					return false;
				// Clear the CD values
				this._TotalTracks = 0;
				this._CurrentTrack = 0;
				this._CurrentDrive = -1;
				this._Tracks.Clear();
				OnCloseDevice(new CloseDeviceEventArgs());
			}
			// Returns true even when nothing was open.
			return true;
		}
		#endregion

		#region MCIACTIONS ON THE CD DEVICE

		/// <summary> To implement the MCI Device Status Info Command </summary>
		protected override string GetDeviceStatusInfoCommand() { return "status cd mode wait"; }

		/// <summary>
		/// To set the time format of the currently open CD drive
		/// </summary>
		private bool SetTimeFormat (TimeFormat TF)
		{
			// Only the MS variant has no "wait"; the others block until the format change
			// completes.
			string Command = "set cd time format ";
			switch(TF)
			{
				case TimeFormat.MS	: Command += "ms";			break;
				case TimeFormat.MSF	: Command += "msf wait";	break;
				case TimeFormat.TMSF: Command += "tmsf wait";	break;
				default				: Command += "tmsf wait";	break;
			}
			return this.ExecuteMciAction(Command);
		}

		/// <summary>
		/// To get information about the cd drive/player/program current state
		/// </summary>
		private bool CDMediaInfo (MediaOption Action, int Track, out ulong Ret)
		{
			// Set return
			Ret = 0;
			// Generate Mcicommand
			string Command = string.Empty;
			switch(Action)
			{
				case MediaOption.Length			: Command = "status cd length wait";		break;
				case MediaOption.Tracks			: Command = "status cd number of tracks wait";	break;
				case MediaOption.CurrentPosition: Command = "status cd position";				break;
				case MediaOption.TrackLength	: Command = "status cd length track " + Convert.ToString(Track);break;
			}

			// Check if nothing to execute
			if (Command == string.Empty) 
				return false;
			// Else execute it and get response
			string Answer;
			// The format is switched to MS first so lengths and positions come back as plain
			// numbers that Convert.ToUInt64 can parse.
			if (this.SetTimeFormat(TimeFormat.MS) 
			 && this.ExecuteMciAction(Command, out Answer))
			{
				// Try catch exception for invalid (when media is an empty cd, correct command but no info
				// available - 32 Buffer to small status)
				try				{ Ret = Convert.ToUInt64(Answer);	return true;	}
				// Catch error
				catch			{ this.OnError(new ErrorEventArgs(-1, string.Format("Invalid value '{0}' returned for command: {1}", Answer, Command))); }
			}
			// Error
			return false;
		}

		/// <summary>
		/// Initializes class variables for a given new disk inserted
		/// </summary>
		private bool NewDiskInit ()
		{
			// Clear offset array
			this._Tracks.Clear();
			this._CurrentTrack = 0;
			// Get total count first
			ulong resultLong;
			if(!CDMediaInfo(MediaOption.Tracks, 0, out resultLong)) 
				return false;
			// Zero tracks leaves _CurrentTrack at 0, so the device never reports ready.
			this._TotalTracks = (int)resultLong;
			// Get track sizes and calculate total position
			for(int i=1; i <= this._TotalTracks; i++)
			{
				// Get proper length
				if(!CDMediaInfo(MediaOption.TrackLength, i, out resultLong)) return false;
				// Fill values in the collection
				this._Tracks.Add(i, resultLong);
			}
			// Initial value for current track which will later be modified by the "ready" functions
			if (this._Tracks.Count > 0) this._CurrentTrack = 1;
			// Total overall offset read
			return this.CalculateDuration();
		}

		/// <summary>
		/// Calculates the total media duration up to a certain track
		/// Enter 0 for Track == duration 0;
		/// Enter _TotalTracks+1 for Track == duration in milliseconds for the whole CD
		/// </summary>
		private ulong GetDurationUpToTrack (int Track)
		{
			// Check validity
			if (Track < 0 || Track > this._TotalTracks + 1) 
				return 0;
			// Get sum
			ulong sum = 0;
			// This adds the tracks before Track only, so Track 1 gives 0 and Track 3 gives the
			// lengths of tracks 1 and 2.
			for (int i=1; i < Track; i++)
				sum += (ulong)this._Tracks[i];
			return sum;
		}

		/// <summary>
		/// To make the current play position/track fit into the right position
		/// as of the given position in microseconds and algorithm - main function
		/// between the tracks
		/// </summary>
		private bool MovePosition (ulong newPositionMS, int newTrack)
		{
			// Check
			if (!this.CheckDeviceReady()) 
				return false;
			// Find new position; offset is 0 if track is 0
			ulong offset = newTrack > 0 ? GetDurationUpToTrack(newTrack) : 0;
			// Compare offset and newPositionMS and see if position has to be increased
			ulong nPosition = offset + newPositionMS;
			// Just play at the newly calculated position
			// 2nd interception: because we do want to play a new track automatically, while playing,
			// we need to also put it in play after "seek" - else we would not be able to catch back the generated
			// playing device event in the RefreshStatus();
			if (!this.SeekPlayPositionMS(SeekOption.Play, nPosition)) 
				return false;
			// The offset turns a track-relative position into the absolute MS position that the
			// play command expects.
			return true;
		}

		/// <summary>
		/// Special command to automatically change time format and 
		/// seek to a certain position which should be played
		/// </summary>
		private bool SeekPlayPositionMS	(SeekOption Action, ulong PositionMS)
		{
			if (!this.SetTimeFormat(TimeFormat.MS)
			 || !this.SeekPlayEX(Action, PositionMS)) 
				return false;
			// A failure to restore TMSF is ignored, and the next track-based command sets its own
			// format anyway.
			this.SetTimeFormat(TimeFormat.TMSF);
			return true;
		}

		/// <summary>
		/// Special command to automatically change time format and 
		/// seek to a certain position which should be played
		/// </summary>
		private bool SeekPlayTrack (SeekOption Action, int Track)
		{
			if (!this.SetTimeFormat(TimeFormat.TMSF)) 
				return false;
			// In TMSF a bare number is read as a track number, so "play cd from 3" starts track 3.
			return this.SeekPlayEX(Action, (ulong)Track);
		}

		/// <summary>
		/// The extended version of the SEEK SP functions
		/// </summary>
		private bool SeekPlayEX (SeekOption Action, ulong TrackOrPosition)
		{
			string Command = string.Empty;
			switch(Action)
			{
				case SeekOption.Play	: Command = string.Format("play cd from {0}",TrackOrPosition);	break;
				case SeekOption.Seek	: Command = string.Format("seek cd to {0}",TrackOrPosition);	break;
			}
			if (Command == string.Empty) 
				return false;
			else if (this.ExecuteMciAction(Command))
			{
				// Raised for seek as well as play, and its refresh updates the position and the
				// track.
				OnPlayDevice(new PlayDeviceEventArgs());
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reports whether a disc is present; a failed command or an unparseable answer counts as
		/// absent.
		/// </summary>
		private bool CDMediaStatus()
		{
			string Command = "status cd media present";
			string Response;
			if (this.ExecuteMciAction(Command, out Response))
			{
				// Validity
				Response = Response.Trim();
				if (Response != string.Empty)
				{
					// Catch exceptions
					try			{	return Convert.ToBoolean(Response);	}
					catch		{									}
				}
			}
			// Error
			return false;
		}
		#endregion

		#region PUBLIC FUNCTIONS - CD TRACK's ACTIONS
		/// <summary>
		/// To play a track no. x of the CD
		/// </summary>
		public bool PlayTrack(int Track)
		{
			return this.SeekPlayTrack(SeekOption.Play, Track);
		}

		/// <summary>
		/// Previous track action
		/// </summary>
		public bool PreviousTrack()
		{
			if (!this.CheckDeviceReady()) 
				return false;
			// At the first track nothing happens, but the method still returns true.
			if (_CurrentTrack > 1) this.PlayTrack(this._CurrentTrack-1);
			return true;
		}

		/// <summary>
		/// Next track action
		/// </summary>
		public bool NextTrack()
		{
			if (!this.CheckDeviceReady()) 
				return false;
			// At the last track nothing happens, but the method still returns true.
			if (this._CurrentTrack < this._TotalTracks) this.PlayTrack(this._CurrentTrack+1);
			return true;
		}
		#endregion		
	}
}
