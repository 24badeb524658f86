using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SolneTia
{
	/// <summary>
	/// Base for MCI-driven players; derived classes supply the open, play, pause, stop, seek and
	/// the position and duration queries, and this class keeps the shared state, raises the events
	/// and runs the optional refresh timer.
	/// </summary>
	public abstract class GeneralDevice
	{
		#region DELEGATES FOR THE DEVICE CONTROL

		public delegate void OpenDeviceEventHandler (object sender, OpenDeviceEventArgs oea);
		public delegate void PlayDeviceEventHandler (object sender, PlayDeviceEventArgs pea);
		public delegate void PauseDeviceEventHandler (object sender, PauseDeviceEventArgs paea);
		public delegate void StopDeviceEventHandler (object sender, StopDeviceEventArgs sea);
		public delegate void CloseDeviceEventHandler (object sender, CloseDeviceEventArgs cea);
		public delegate void StatusEventHandler (object sender, StatusEventArgs sea);
		public delegate void ErrorEventHandler (object sender, ErrorEventArgs eea);

		#endregion

		#region STATUSES

		public enum PlayStatus		{ Playing, Stopped, Paused }
		public enum DeviceStatus	{ Closed, Opened }

		#endregion

		#region DEVICE DETAILS

		/// <summary> Current duration of the device's file/track in Milliseconds </summary>
		private ulong				_Duration = 0;
		/// <summary> Current position of the device in Milliseconds </summary>
		private ulong				_Position = 0;

		/// <summary> Helper for the segment playing, Milliseconds </summary>
		private ulong				_PlaySegmentFromMS = 0;
		/// <summary> Helper for the segment playing, Milliseconds </summary>
		private ulong				_PlaySegmentToMS = 0;
		
		/// <summary> Current play status of the device </summary>
		private PlayStatus			_PlayStatus = PlayStatus.Stopped;
		/// <summary> Current open/closed status of the device </summary>
		private DeviceStatus		_DeviceStatus = DeviceStatus.Closed;

		#endregion

		#region AUTO REFRESH THE VALUES FOR THE DEVICE

		/// <summary> A Timer helper to support identifying the position in the playing object / file </summary>
		private Timer				_Timer = null;
		/// <summary> To auto refresh status every xxx milliseconds or not </summary>
		private bool				_AutoRefreshStatus = false;
		/// <summary> The default timer frequency </summary>
		private int					_AutoRefreshFrequency = 400;

		#endregion

		#region AUDIO SETTINGS
		
		/// <summary> Device Volume Right </summary>
		private int					_VolumeRight= 1000;
		/// <summary> Device Volume Left </summary>
		private int					_VolumeLeft = 1000;
		/// <summary> Device Volume All (from 0 to 1000) </summary>
		private int					_VolumeAll = 1000;
		/// <summary> Device Volume Treble (from 0 to 1000) </summary>
		private int					_VolumeTreble = 1000;
		/// <summary> Device Volume Bass (from 0 to 1000) </summary>
		private int					_VolumeBass = 1000;
		/// <summary> Device overall volume balance (-1000 is left, 0 is balanced and 1000 is right) </summary>
		private int					_VolumeBalance = 0;
		/// <summary> Is device sound muted? </summary>
		private bool				_MutedAll = false;
		/// <summary> Is device left sound muted? </summary>
		private bool				_MutedLeft = false;
		/// <summary> Is device right sound muted? </summary>
		private bool				_MutedRight = false;
		
		#endregion

		#region MCI EXECUTION ELEMENTS

		/// <summary> Current mci error flag (zero is no error (used with mci commands)) </summary>
		private long				_MciErrorCode = 0;

		/// <summary>
		/// The ANSI entry point is bound explicitly, so command strings are marshalled as
		/// single-byte text; the return value is the MCI error code, and zero means success.
		/// </summary>
		[DllImport ("winmm.dll", EntryPoint="mciSendStringA", CharSet=CharSet.Ansi)] 
		protected static extern int MciSendString (string lpstrCommand, StringBuilder lpstrReturnString, int uReturnLength, IntPtr hwndCallback);
		
		#endregion

		#region NEW DEVICE PROGRAMMING INTERFACE

		/// <summary>
		/// MANDATORY : Class inheritors MUST update the _Position variable to the current position
		/// These are the abstract members that the class inheritors MUST override from
		/// To calculate the new position in a class inheritor and update the _Position variable
		/// if TRUE, status is ok; if FALSE, then an error has occured
		/// this function can change the current track, if true readings were calculated, but _CurrentTrack may have been updated!
		/// This is because we need to specify a new current track AND a new position if we are in CD Device
		/// </summary>
		protected abstract bool		CalculatePosition					();

		/// <summary> To calculate the _Duration variable with the current "items" duration </summary>
		protected abstract bool		CalculateDuration					();

		/// <summary> To execute the current playing function for the class instance </summary>
		protected abstract bool		ExecutePlay							();

		/// <summary> To execute the current pause function for the class instance </summary>
		protected abstract bool		ExecutePause						();

		/// <summary> To execute the current stop function for the class instance </summary>
		protected abstract bool		ExecuteStop							();

		/// <summary> To seek a new position for the class instance, in MS </summary>
		protected abstract bool		SeekNewPositionForDevice			(ulong NewPositionMS);

		/// <summary> To use the proper function to open a device </summary>
		protected abstract bool		OpenDevice							();

		/// <summary> To use the proper function to clos the device </summary>
		public	abstract bool		CloseDevice							();

		/// <summary> Class Implementations should define what MCI command is to be executed to get status </summary>
		protected abstract string	GetDeviceStatusInfoCommand			();
		
		#endregion

		#region CONSTRUCTOR

		/// <summary> Class constructor, does nothing special </summary>
		public GeneralDevice()
		{
			_Duration						= 0;							// No Duration yet available
			_Position						= 0;							// No new position yet available
			_Timer							= null;							// Timer is not yet initialized
			_PlaySegmentFromMS				= 0;							// No segment set for playing: from
			_PlaySegmentToMS				= 0;							// No segment set for playing: to
			_PlayStatus						= PlayStatus.Stopped;			// Is currently stopped
			_DeviceStatus					= DeviceStatus.Closed;			// Device is currently closed
			_AutoRefreshStatus				= false;						// No auto refresh of the status
			_AutoRefreshFrequency			= 400;							// Default treshold for the status to be refreshed

			// Every volume field starts at the 0..1000 maximum, and the balance at 0, balanced.
			_VolumeRight = _VolumeLeft = _VolumeAll = _VolumeTreble = _VolumeBass = 1000;
			_VolumeBalance = 0;
			_MutedAll = _MutedLeft = _MutedRight = false;
		}
		#endregion

		#region GENERAL PROPERTIES : Duration/Position + Refresh timer

		/// <summary> The current file/track's duration in MilliSeconds </summary>
		public ulong				DurationMS							{	get { return this._Duration;							}	}
		/// <summary> The current file/track's position in MilliSeconds </summary>
		public ulong				PositionMS							{	get { return this._Position;							}	}
		/// <summary> The current file/track's duration in Seconds </summary>
		public uint					DurationSeconds						{	get { return (uint)(this.DurationMS / 1000);			}	}
		/// <summary> The current file/track's position in Seconds </summary>
		public uint					PositionSeconds						{	get { return (uint)(this.PositionMS / 1000);			}	}
		/// <summary> To auto refresh status every xxx milliseconds or not </summary>
		public bool					AutoRefreshStatus					{	get { return this._AutoRefreshStatus;					}	}
		/// <summary> The default timer frequency </summary>
		public int					AutoRefreshFrequency				{	get { return this._AutoRefreshFrequency;				}	}

		/// <summary>
		/// This function is called on Auto Refresh - Time Expired event; each x MilliSeconds
		/// </summary>
		private void Timer_Tick(object sender, System.EventArgs e)
		{
			// Runs on the UI thread because this is a Windows Forms timer, so handlers of the
			// status and play events raised from here may touch controls directly.
			this.RefreshStatus();
		}

		/// <summary>
		/// To explicitly set the duration
		/// </summary>
		protected void				SetDuration							(ulong DurationMS)						{ this._Duration = DurationMS;	}
		/// <summary>
		/// To explicitly set the position
		/// </summary>
		protected void				SetPosition							(ulong PositionMS)						{ this._Position = PositionMS;	}
		#endregion

		#region MCI EXECUTE ACTION

		/// <summary>
		/// To execute the passed MCI Command
		/// </summary>
		protected bool ExecuteMciAction(string Command)
		{
			// Prepare function
			StringBuilder Status = new StringBuilder("");
			// Append with 256 digits only (the length of the status)
			Status = Status.Append(' ',256);	
			// Execute the code and get the task done
			this._MciErrorCode = MciSendString(Command, Status, Status.Length, IntPtr.Zero);	
			// Set the error code that is to be checked
			if (this._MciErrorCode != 0) 
				OnError(new ErrorEventArgs(this._MciErrorCode, FixString(Status.ToString())));
			// Return the proper status
			return (this._MciErrorCode == 0);
		}

		/// <summary>
		/// A little bit different, not only to execute the passed MCI command, 
		/// but also to return a string, the message from the device
		/// </summary>
		protected bool ExecuteMciAction(string Command, out string ReturnText)
		{
			// Prepare function
			StringBuilder Status = new StringBuilder("");
			// Append with 256 digits only (the length of the status)
			Status = Status.Append(' ',256);	
			// Execute the code and get the task done
			this._MciErrorCode = MciSendString(Command, Status, Status.Length, IntPtr.Zero);	
			// Return the status back to the device - might be re-used off new position
			ReturnText = FixString(Status.ToString());
			// Set the error code that is to be checked
			if (this._MciErrorCode != 0) 
				OnError(new ErrorEventArgs(this._MciErrorCode, ReturnText));
			// Return the proper status
			return (this._MciErrorCode == 0);
		}

		/// <summary>
		/// To fix the badly formatted string from the execution
		/// </summary>
		private string FixString(string BadString)
		{
			// Keeps only printable ASCII from 32 to 126, which drops the space padding's
			// neighbours such as the NUL terminator and any trailing control characters; the
			// padding spaces themselves survive, so callers that parse the result trim it or let
			// the conversion handle it.
			StringBuilder NewString = new StringBuilder();
			foreach(char c in BadString)
			{
				if (c >= 32 && c < 127)
					NewString.Append(c);
			}
			return NewString.ToString();
		}

		/// <summary>
		/// To set the overall volume balance for a given device
		/// </summary>
		protected bool SetVolumeBalanceForDevice (int VolBalance, string Device)
		{
			// Check to see if device is ready
			if (!this.CheckDeviceReady()) 
				return false;
			// Check the limits, invalid?
			if (VolBalance < -1000 || VolBalance > 1000) 
				return false;
			// Prepare the command
			string Command;
			// If negative, prepare one command but set it only if ok
			if (VolBalance < 0)
			{
				// Left channel is only what we need
				Command = string.Format("setaudio {0} left volume to 1000", Device);
				// The full channel is set first; if either command fails, the balance field keeps
				// its old value even when the first channel was already changed.
				if (this.ExecuteMciAction(Command))
				{
					// Right channel is what we set
					Command = string.Format("setaudio {0} right volume to {1}", Device, 1000 + VolBalance);
					// A balance of -300 leaves left at 1000 and sets right to 700.
					if (this.ExecuteMciAction(Command))
					{
						this._VolumeBalance = VolBalance;
						return true;
					}
				}
			}
			else
			{
				// Right channel is only what we need
				Command = string.Format("setaudio {0} right volume to 1000", Device);
				if (this.ExecuteMciAction(Command))
				{
					// Left channel is what we set
					Command = string.Format("setaudio {0} left volume to {1}", Device, 1000 - VolBalance);
					// A balance of 250 leaves right at 1000 and sets left to 750.
					if (this.ExecuteMciAction(Command))
					{
						this._VolumeBalance = VolBalance;
						return true;
					}
				}
			}
			// Some error?
			return false;
		}
		/// <summary>
		/// Before using this function BE SURE THAT all functions which return "boolean" check if the device
		/// is ready. Also it has to point to the proper parameter:
		/// right / left / * blank - for all channels
		/// * also you can refer to treble / bass volumes
		/// * Note: If you do not identify surround, wether supported or not, it will throw an exception!
		/// also check the setaudio command from media control interface - this is the command which is used
		/// For VolumeWhat: 'left', 'right', '' (blank - all channels), 'treble', 'bass'
		/// </summary>
		protected bool SetVolumeForDevice (int Volume, string Device, string VolumeWhat)
		{
			// Check to see if device is ready
			if (!this.CheckDeviceReady()) 
				return false;
			// Check limits
			if (Volume < 0 || Volume > 1000) 
				return false;
			// Prepare the command
			string Command = string.Format("setaudio {0} volume {1} to {2}", Device, VolumeWhat, Volume);
			// Check execution
			if (this.ExecuteMciAction(Command))
			{
				// Setup the proper variables
				switch (VolumeWhat)
				{
					// An unrecognised VolumeWhat still returns true after a successful command,
					// but no stored field changes.
					case ""		: this._VolumeAll		= Volume; break;
					case "left"	: this._VolumeLeft		= Volume; break;
					case "right": this._VolumeRight		= Volume; break;
					case "treble":this._VolumeTreble	= Volume; break;
					case "bass"	: this._VolumeBass		= Volume; break;
				}
				return true;
			} 
			else 
				return false;
		}

		/// <summary>
		/// To set the muted sound for a given device
		/// - Muted is between true or false
		/// - Device 'cd', 'waveaudio' or 'all'
		/// - MuteWhat = '', 'left' or 'right'
		/// </summary>
		protected bool SetMutedForDevice(bool Muted, string Device, string MuteWhat)
		{
			// Check to see if device is ready
			if (!this.CheckDeviceReady()) 
				return false;
			// Prepare the command
			string Command = string.Format("setaudio {0} {1} {2}", Device, MuteWhat, (Muted ? "off" : "on"));
			// Check execution
			if (this.ExecuteMciAction(Command))
			{
				// Setup the proper variables
				switch (MuteWhat)
				{
					// The stored flag is updated only when the command succeeds, and an
					// unrecognised MuteWhat updates nothing.
					case ""		: this._MutedAll	= Muted; break;
					case "left"	: this._MutedLeft	= Muted; break;
					case "right": this._MutedRight	= Muted; break;
				}
				return true;
			} 
			else 
				return false;
		}
		#endregion

		#region AUXILIARY FUNCTIONS

		/// <summary>
		/// To get the "human" device seconds
		/// </summary>
		public static string GetHumanTimeFromSeconds (ulong TimeSec)
		{
			// The cast to int wraps values above int.MaxValue; for 3725 seconds the result is
			// "01:02:05", and under one hour only minutes and seconds are shown, such as "02:05".
			TimeSpan T = new TimeSpan(0,0,0,(int)TimeSec);

			if (T.Hours > 0) 
				return string.Format("{0:00}:{1:00}:{2:00}",T.Hours,T.Minutes,T.Seconds);
			return string.Format("{0:00}:{1:00}",T.Minutes,T.Seconds);
		}

		/// <summary>
		/// To get the "human" device milliseconds. 
		/// NOTE: ONLY LAST 60'S OF MILLISECONDS ARE RETURNED (from 0 to 999) (some mcicommands can return > 1000ms)
		/// </summary>
		public static string GetHumanTimeFromMS (ulong TimeMS)
		{
			// The cast to int wraps inputs above about 24.8 days of milliseconds; 125500 ms
			// formats as "02:05.500".
			TimeSpan T = new TimeSpan(0,0,0,0,(int)TimeMS);

			if (T.Hours > 0) 
				return string.Format("{0:00}:{1:00}:{2:00}.{3:000}",T.Hours,T.Minutes,T.Seconds,T.Milliseconds);
			return string.Format("{0:00}:{1:00}.{2:000}",T.Minutes,T.Seconds,T.Milliseconds);
		}

		#endregion

		#region PUBLIC FUNCTIONS - GEN PAR INT

		/// <summary>
		/// To get the current device status (also saved in the class memory - could be parsed by the descendant)
		/// </summary>
		public virtual string GetDeviceStatusInfo()
		{
			// Prepare
			string Command  = this.GetDeviceStatusInfoCommand();
			string ReturnValue;
			if (this.ExecuteMciAction(Command, out ReturnValue))
				return ReturnValue;
			// Error
			return "";
		}
		

		/// <summary>
		/// To refresh the status 
		/// </summary>
		public virtual bool RefreshStatus()
		{
			// Save old properties ...
			ulong oldDuration			= this._Duration;
			// A snapshot is taken before the Calculate calls, because those calls overwrite the
			// fields, and the comparison below needs the old values to decide whether a status
			// event is due.
			ulong oldPosition			= this._Position;
			PlayStatus oldPlayStatus	= this._PlayStatus;
			// The status event is raised only when at least one of the four values actually
			// differs, so refreshes that change nothing stay silent.
			DeviceStatus oldDevStatus	= this._DeviceStatus;
			// Calculate new ...
			if (this.CalculatePosition() && this.CalculateDuration())
			{
				// Position changed, raise status message
				if (oldDuration != this._Duration
				 || oldPosition != this._Position
				 || oldPlayStatus != this._PlayStatus
				 || oldDevStatus != this._DeviceStatus)
					this.OnStatusChange(new StatusEventArgs(this.PositionMS));
				// Test end, only RefreshStatus() can affect this
				if (this._PlayStatus == PlayStatus.Playing
					&& this._PlaySegmentFromMS < this._PlaySegmentToMS 
					&& this._PlaySegmentToMS > 0
					&& this._Position >= this._PlaySegmentToMS) 
					this.Pause();
				// Ok
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Check if the device is ready and has all imporatnt parameters so far set
		/// </summary>
		public virtual bool CheckDeviceReady ()
		{
			// Only the open or closed flag is checked here; derived classes add media and track
			// checks.
			if (this._DeviceStatus != DeviceStatus.Opened) 
				return false;
			return true;
		}

		/// <summary>
		/// To execute the passed status - Play, Pause, Stop
		/// </summary>
		protected virtual bool ExecuteAction(PlayStatus act)
		{
			// An unknown status falls through and returns false.
			bool ret = false;
			switch(act) 
			{
				case PlayStatus.Playing	: ret = this.ExecutePlay()	; break;
				case PlayStatus.Paused	: ret = this.ExecutePause()	; break;
				case PlayStatus.Stopped	: ret = this.ExecuteStop()	; break;
			}
			return ret;
		}

		#region OVERRIDE IN THEIR SPECIFIC DEVICES (OPTIONAL)
		protected virtual bool SetVolumeRight	(int Volume) { return false; }
		protected virtual bool SetVolumeLeft	(int Volume) { return false; }
		protected virtual bool SetVolumeAll		(int Volume) { return false; }
		protected virtual bool SetVolumeTreble	(int Volume) { return false; }
		protected virtual bool SetVolumeBass	(int Volume) { return false; }
		protected virtual bool SetVolumeBalance	(int Volume) { return false; }
		protected virtual bool SetMutedAll		(bool Muted) { return false; }
		protected virtual bool SetMutedLeft		(bool Muted) { return false; }
		protected virtual bool SetMutedRight	(bool Muted) { return false; }
		#endregion

		#region LIMITED SEGMENT PLAYING
		/// <summary>
		/// New/Updated/Alternative function, which limits playing only from '_PlaySegmentFromMS' milliseconds
		/// Send 0,0 parameters to play the entire track again / disable the limits, 
		/// Also, the FromMS should be between 0 and ((devicemedia's)ToMS; likewise, in the ToMS, the parameter
		/// should be in the given limits; otherwise the program hangs! ;)
		/// * we have updated this function to not only accept Track or Position (depending on the class), but
		/// also to Seek to proper position - so that after Seek you do not have to Play
		/// </summary>
		public bool SetPlaySegment(ulong FromMS, ulong ToMS)
		{
			// Check ready
			if (!this.CheckDeviceReady()) 
				return false;
			// If nulls, disable limits
			if (FromMS == 0 && ToMS == 0)
			{
				// Zero for both clears the segment, so RefreshStatus stops auto-pausing at an end
				// point.
				this._PlaySegmentFromMS		= 0;
				this._PlaySegmentToMS		= 0;
				return true;
			}
			// Check interval
			if (FromMS < 0 || FromMS >= ToMS) 
				return false;
			// Setup variables
			this._PlaySegmentFromMS			= FromMS;
			// The end is stored before the seek, so a failed seek still leaves the segment limits
			// active.
			this._PlaySegmentToMS			= ToMS;
			// Seek to new both position and/or track
			return this.SeekNewPositionForDevice(this._PlaySegmentFromMS);
		}
		#endregion

		#region AUTO REFRESH
		/// <summary>
		/// To set the auto refresh status flag if should periodically check the status of the device
		/// NOTE: SetAutoRefreshStatusAndFrequency() IS NOT MANDATORY IF CURRENT STATUS IS BEING CHECKED
		///		  MANUALLY VIA RefreshStatus()!
		/// </summary>
		public void SetAutoRefreshStatusAndFrequency 
			(bool bAutoRefreshStatus, int nAutoRefreshFrequency)
		{
			this._AutoRefreshStatus		= bAutoRefreshStatus;
			this._AutoRefreshFrequency	= nAutoRefreshFrequency;
			// If necessary
			if (this._AutoRefreshStatus 
				&& this._Timer == null
				&& this._AutoRefreshFrequency > 0)
			{
				// The timer is created only once; later calls only re-enable it or change its
				// interval, and a frequency of zero or less with no timer yet means no timer is
				// created.
				this._Timer = new Timer();
				this._Timer.Tick += new EventHandler(Timer_Tick);
			}
			// If defined the timer object (set values);
			if (this._Timer != null)
			{
				this._Timer.Enabled = this._AutoRefreshStatus;
				// The interval is set after Enabled; a frequency of zero or less keeps the old interval.
				if (this._AutoRefreshFrequency > 0)
					this._Timer.Interval = this._AutoRefreshFrequency;
			}
		}
		#endregion

		#region SEEK TO NEW POSITION - INDEPENDENT OF THE OPENED DEVICE (INTERFACE)
		/// <summary>
		/// This function is to seek to new position without any security check!
		/// Change of track can also be involved in this process in CD devices, because we need to also know
		/// about the newTrack which might be. After this, at the music CD player you should issue a PLAY()!
		/// </summary>
		public bool SeekPlayNewPosition(ulong NewPositionMS)
		{
			// The upper bound is the stored duration; equal to the duration is accepted.
			if (NewPositionMS < 0 
			 || NewPositionMS > this._Duration) 
				return false;
			return this.SeekNewPositionForDevice(NewPositionMS);
		}
		#endregion
		#endregion

		#region PUBLIC FUNCTIONS - PLAY PAUSE STOP
		/// <summary> First check device if ready; then start playing </summary>
		public bool Play()
		{
			// Check if things has been correctly initialized
			if (!this.CheckDeviceReady()) 
				return false;
			// ExecuteAction dispatches to the derived class, which raises the matching event and
			// refreshes status on success.
			return this.ExecuteAction(PlayStatus.Playing);
		}
		/// <summary> First check device if ready; then pause/unpause the device </summary>
		public bool Pause()
		{
			// Check if things has been correctly initialized
			if (!this.CheckDeviceReady()) 
				return false;
			return this.ExecuteAction(PlayStatus.Paused);
		}
		/// <summary> First check device if ready; then stop playing and rewind back to the beggining </summary>
		public bool Stop()
		{
			// Check if things has been correctly initialized
			if (!this.CheckDeviceReady()) 
				return false;
			// Not needed, return true by default
			if (this._PlayStatus == PlayStatus.Stopped) 
				return true;
			// Skipping the call when already stopped means no stop event or refresh is raised for
			// a redundant Stop.
			return this.ExecuteAction(PlayStatus.Stopped);
		}
		#endregion

		#region PUBLIC FUNCTIONS - VOLUME AND SOUND SETTINGS
		/// <summary> To set volume for the right channel</summary>
		public int VolumeRight
		{
			get { return this._VolumeRight; }
			// The setter delegates to a virtual method that returns false in the base class, so
			// the stored value changes only in derived classes that override it and only when the
			// device command succeeds.
			set { this.SetVolumeRight(value); }
		}
		/// <summary> To set volume for the left channel</summary>
		public int VolumeLeft
		{
			get { return this._VolumeLeft; }
			set { this.SetVolumeLeft(value); }
		}
		/// <summary> To set volume for all channels</summary>
		public int VolumeAll
		{
			get { return this._VolumeAll; }
			set { this.SetVolumeAll(value); }
		}
		/// <summary> To set volume for the levels of the treble</summary>
		public int VolumeTreble
		{
			get { return this._VolumeTreble; }
			set { this.SetVolumeTreble(value); }
		}
		/// <summary> To set volume for the levels of the bass</summary>
		public int VolumeBass
		{
			get { return this._VolumeBass; }
			set { this.SetVolumeBass(value); }
		}
		/// <summary> To set volume for the levels of balance</summary>
		public int VolumeBalance
		{
			get { return this._VolumeBalance; }
			set { this.SetVolumeBalance(value); }
		}
		/// <summary> To mute/unmute all channels</summary>
		public bool MutedAll
		{
			get { return this._MutedAll; }
			set { this.SetMutedAll(value); }
		}
		/// <summary> To mute/unmute all left channels</summary>
		public bool MutedLeft
		{
			get { return this._MutedLeft; }
			set { this.SetMutedLeft(value); }
		}
		/// <summary> To mute/unmute all right channels</summary>
		public bool MutedRight
		{
			get { return this._MutedRight; }
			set { this.SetMutedRight(value); }
		}
		
		#endregion

		#region PUBLIC PROPERTIES - STATUS OF THE PLAYER
		/// <summary> Return Play status </summary>
		public PlayStatus StatusPlay { get { return this._PlayStatus; } }

		/// <summary> Return Device status </summary>
		public DeviceStatus StatusDevice { get { return this._DeviceStatus; } }
		#endregion

		#region EVENTS, HANDLING OF THE EVENTS ON ACTIONS AND OTHER TASKS
		/// <summary> When the device is opened </summary>
		public event OpenDeviceEventHandler OpenDeviceEH;
		/// <summary> When the device is played </summary>
		public event PlayDeviceEventHandler PlayDeviceEH;
		/// <summary> When the device is paused </summary>
		public event PauseDeviceEventHandler PauseDeviceEH;
		/// <summary> When the device is stopped </summary>
		public event StopDeviceEventHandler StopDeviceEH;
		/// <summary> When the device is closed </summary>
		public event CloseDeviceEventHandler CloseDeviceEH;
		/// <summary> When errors rise to the surface </summary>
		public event ErrorEventHandler ErrorEH;
		/// <summary> When the status of the device changes / track changes, etc. </summary>
		public event StatusEventHandler StatusEH;

		/// <summary> This is the event for when the device is opened </summary>
		protected virtual void OnOpenDevice(OpenDeviceEventArgs oea)
		{
			// Set proper device status
			this._DeviceStatus = DeviceStatus.Opened;
			// The play status is reset to stopped before the listeners run, so they see the
			// stopped state.
			this._PlayStatus = PlayStatus.Stopped;
			// Fire message for listener
			if (this.OpenDeviceEH != null) 
				this.OpenDeviceEH(this, oea);
			// Refresh position and so on ...
			this.RefreshStatus();
		}

		/// <summary> This is the event for when the device is played </summary>
		protected virtual void OnPlayDevice(PlayDeviceEventArgs pea)
		{
			this._PlayStatus = PlayStatus.Playing;
			if (this.PlayDeviceEH != null) 
				this.PlayDeviceEH(this, pea);
			// Refresh position and so on ...
			this.RefreshStatus();
		}

		/// <summary> This is the event for when the device is paused </summary>
		protected virtual void OnPauseDevice(PauseDeviceEventArgs paea)
		{
			this._PlayStatus = PlayStatus.Paused;
			if (this.PauseDeviceEH != null) 
				this.PauseDeviceEH(this, paea);
			// Refresh position and so on ...
			this.RefreshStatus();
		}

		/// <summary> This is the event for when the device is stopped </summary>
		protected virtual void OnStopDevice(StopDeviceEventArgs sea)
		{
			this._PlayStatus = PlayStatus.Stopped;
			if (this.StopDeviceEH != null) 
				this.StopDeviceEH(this, sea);
			// Refresh position and so on ...
			this.RefreshStatus();
		}

		/// <summary> This is the event for when the device is closed </summary>
		protected virtual void OnCloseDevice(CloseDeviceEventArgs cea)
		{
			// Set device status
			this._Duration = 0;
			// Everything is reset before the event and the refresh, so the listeners and the final
			// refresh see zero duration and position.
			this._Position = 0;
			this._PlaySegmentFromMS = 0;
			this._PlaySegmentToMS = 0;
			this._PlayStatus = PlayStatus.Stopped;
			this._DeviceStatus = DeviceStatus.Closed;
			// Fire message for listener
			if (this.CloseDeviceEH != null) 
				this.CloseDeviceEH(this, cea);
			// Refresh position and so on ...
			this.RefreshStatus();
		}
		/// <summary> This is the event for when some error has rised up to the surface </summary>
		protected virtual void OnError(ErrorEventArgs eea)
		{
			// Raised synchronously from every failing MCI command, including those sent during
			// status refreshes.
			if (this.ErrorEH != null) 
				this.ErrorEH(this, eea);
		}
		/// <summary> This is the event for when the status of the device has changed, 
		/// i.e. also new posiiotn has being calculated) </summary>
		protected virtual void OnStatusChange(StatusEventArgs sea)
		{
			if (this.StatusEH != null) 
				this.StatusEH(this, sea);
		}
		#endregion
	}
}
