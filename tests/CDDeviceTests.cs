/*
 * These xUnit tests drive CDDevice against the drive and disc that Ripper.CDDrive reads from the
 * STUB_CD environment variable. Each test sets that variable before it builds its device, and the
 * device is kept so that Dispose closes it after the test. Parallel runs are disabled because the
 * variable is shared by the whole process. Tests that involve timing sleep for a while and then
 * accept a range of positions rather than an exact value.
 */
using System;
using System.Threading;
using SolneTia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CDDeviceTests : IDisposable
{
	#region " Stand-in disc "

	private CDDevice _Device;

	/// <summary> A device on the stand-in drive D, with the disc that STUB_CD gives </summary>
	private CDDevice NewDevice(string Disc)
	{
		// The variable must be set before the device opens the drive, because the disc is read
		// from it at open.
		Environment.SetEnvironmentVariable("STUB_CD", Disc);
		_Device = new CDDevice();
		return _Device;
	}

	private CDDevice OpenDisc()
	{
		// Three tracks of 1, 2 and 3 seconds; the trailing "d" makes the third a data track.
		CDDevice cd = NewDevice("D:1000,2000,3000d");
		Assert.True(cd.OpenCD("d:\\"));
		return cd;
	}

	public void Dispose()
	{
		if (_Device != null)
			_Device.CloseDevice();
	}

	#endregion

	[Fact]
	public void OpenCD_ReadsTheTrackTable_AndCloseDeviceClosesIt()
	{
		CDDevice cd = NewDevice("D:1000,2000,3000d");
		string strOpened = null;
		bool bolClosed = false;
		cd.OpenDeviceEH += delegate(object sender, OpenDeviceEventArgs oea) { strOpened = oea.DeviceName + " " + oea.DeviceDetails; };
		cd.CloseDeviceEH += delegate(object sender, CloseDeviceEventArgs cea) { bolClosed = true; };

		Assert.True(cd.OpenCD("d:\\"));
		Assert.Equal("CD d", strOpened);
		Assert.Equal(GeneralDevice.DeviceStatus.Opened, cd.StatusDevice);
		Assert.Equal("d", cd.CurrentDriveName);
		Assert.Equal(3, cd.TotalTracks);
		// Tracks is indexed by track number, so index 2 is the second track, 2000 ms.
		Assert.Equal(2000UL, (ulong)cd.Tracks[2]);
		// 1000 + 2000 + 3000 ms: the data track counts toward the total.
		Assert.Equal(6000UL, cd.TotalCDDuration);
		Assert.Equal(1000UL, cd.DurationMS);

		Assert.True(cd.CloseDevice());
		Assert.True(bolClosed);
		Assert.Equal(GeneralDevice.DeviceStatus.Closed, cd.StatusDevice);
		Assert.Equal(0, cd.TotalTracks);
	}

	[Fact]
	public void PlayPauseResumeStop_LeaveTheirStatusAndPosition()
	{
		CDDevice cd = OpenDisc();
		ulong lngReported = 0;
		cd.StatusEH += delegate(object sender, StatusEventArgs sea) { lngReported = sea.PositionMS; };

		Assert.True(cd.PlayTrack(2));
		// After about 300 ms of playing, the test allows positions between 250 and 1000 ms to
		// cover timing slack.
		Thread.Sleep(300);
		Assert.True(cd.RefreshStatus());
		Assert.Equal(GeneralDevice.PlayStatus.Playing, cd.StatusPlay);
		Assert.Equal("playing", cd.GetDeviceStatusInfo().Trim());
		Assert.Equal(2, cd.CurrentTrack);
		Assert.Equal(2000UL, cd.DurationMS);
		Assert.InRange(cd.PositionMS, 250UL, 1000UL);
		// The status event is expected to carry the same position that RefreshStatus stored.
		Assert.Equal(cd.PositionMS, lngReported);

		Assert.True(cd.Pause());
		ulong lngPaused = cd.PositionMS;
		Thread.Sleep(300);
		cd.RefreshStatus();
		Assert.Equal(GeneralDevice.PlayStatus.Paused, cd.StatusPlay);
		Assert.Equal("paused", cd.GetDeviceStatusInfo().Trim());
		Assert.Equal(lngPaused, cd.PositionMS);

		// A second Pause resumes the track, so the position grows again from the paused value.
		Assert.True(cd.Pause());
		Thread.Sleep(300);
		cd.RefreshStatus();
		Assert.Equal(GeneralDevice.PlayStatus.Playing, cd.StatusPlay);
		Assert.Equal(2, cd.CurrentTrack);
		Assert.InRange(cd.PositionMS, lngPaused + 250, lngPaused + 1000);

		Assert.True(cd.Stop());
		Assert.Equal(GeneralDevice.PlayStatus.Stopped, cd.StatusPlay);
		Assert.Equal("stopped", cd.GetDeviceStatusInfo().Trim());
		Assert.Equal(0UL, cd.PositionMS);
	}

	[Fact]
	public void NextPreviousAndSeek_MoveBetweenTracks()
	{
		CDDevice cd = OpenDisc();
		Assert.True(cd.PlayTrack(1));

		Assert.True(cd.NextTrack());
		Assert.Equal(2, cd.CurrentTrack);
		Assert.True(cd.NextTrack());
		// A NextTrack on the last track still succeeds, and the current track stays at 3.
		Assert.True(cd.NextTrack());
		Assert.Equal(3, cd.CurrentTrack);

		Assert.True(cd.PreviousTrack());
		Assert.Equal(2, cd.CurrentTrack);

		Assert.True(cd.SeekPlayNewPosition(1500));
		Assert.Equal(2, cd.CurrentTrack);
		Assert.InRange(cd.PositionMS, 1500UL, 1900UL);
		// 2001 ms is past the 2000 ms length of track 2, so the seek is rejected.
		Assert.False(cd.SeekPlayNewPosition(2001));
	}

	[Fact]
	public void PlaySegment_PausesByItselfAtItsEnd()
	{
		CDDevice cd = OpenDisc();
		Assert.True(cd.PlayTrack(1));
		Assert.True(cd.SetPlaySegment(200, 500));
		Assert.InRange(cd.PositionMS, 200UL, 450UL);
		Assert.Equal(GeneralDevice.PlayStatus.Playing, cd.StatusPlay);

		// The segment runs from 200 to 500 ms; after 450 ms, playback is expected to be paused at
		// 500 ms or later.
		Thread.Sleep(450);
		cd.RefreshStatus();
		Assert.Equal(GeneralDevice.PlayStatus.Paused, cd.StatusPlay);
		Assert.InRange(cd.PositionMS, 500UL, 900UL);

		// A segment whose start equals its end is rejected.
		Assert.False(cd.SetPlaySegment(500, 500));
	}

	[Fact]
	public void OpenCD_FailsForAMissingDriveAndForNoDisc()
	{
		CDDevice cd = NewDevice("D:");
		long lngError = 0;
		cd.ErrorEH += delegate(object sender, ErrorEventArgs eea) { lngError = eea.ErrorCode; };

		// E is not a drive, so the open fails without raising an error event.
		Assert.False(cd.OpenCD("E:\\"));
		Assert.Equal(0, lngError);

		// Drive D exists but has no disc, so the open fails and reports a nonzero error code.
		Assert.False(cd.OpenCD("D:\\"));
		Assert.NotEqual(0, lngError);
		Assert.Equal(GeneralDevice.DeviceStatus.Closed, cd.StatusDevice);
		Assert.False(cd.Play());

		// The disc put in afterwards opens: the failed open has not kept the alias in use.
		Environment.SetEnvironmentVariable("STUB_CD", "D:1000,2000");
		Assert.True(cd.OpenCD("D:\\"));
		Assert.Equal(2, cd.TotalTracks);
	}

	[Fact]
	public void VolumeBalance_StartsBalancedAndKeepsAValidSetting()
	{
		CDDevice cd = NewDevice("D:1000,2000,3000d");
		Assert.Equal(0, cd.VolumeBalance);
		Assert.True(cd.OpenCD("D:\\"));

		cd.VolumeBalance = -300;
		Assert.Equal(-300, cd.VolumeBalance);
		// 1001 is rejected, and the earlier setting of -300 is kept.
		cd.VolumeBalance = 1001;
		Assert.Equal(-300, cd.VolumeBalance);
	}

	[Fact]
	public void AutoRefresh_TurnsOffWithAFrequencyOfZero()
	{
		CDDevice cd = OpenDisc();
		cd.SetAutoRefreshStatusAndFrequency(true, 400);
		cd.SetAutoRefreshStatusAndFrequency(false, 0);
		Assert.False(cd.AutoRefreshStatus);
	}
}
