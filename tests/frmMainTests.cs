/*
 * These WinForms tests cover frmMain, the track dialog and the migration of stored settings. The
 * constructor sets a disc on drive D with tracks of 183000 and 245000 ms plus a 61000 ms data
 * track, and it marks the startup notice as shown. Forms opened through ShowMain are closed in
 * Dispose. The last test writes values under older registry keys with Interaction and checks that
 * reading a setting moves each value to the current key and clears the older ones.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using SolneTia;
using Xunit;

public class frmMainTests : IDisposable
{
	#region " Settings and forms "

	private Form _Form;

	public frmMainTests()
	{
		Environment.SetEnvironmentVariable("STUB_CD", "D:183000,245000,61000d");
		// Without this flag, frmMain_Load would show a message box that blocks the test.
		UserSettings.SettingsDisplayed = true;
	}

	private frmMain ShowMain()
	{
		frmMain frm = new frmMain();
		_Form = frm;
		frm.Show();
		return frm;
	}

	public void Dispose()
	{
		if (_Form != null)
			_Form.Close();
	}

	#endregion

	[Fact]
	public void Load_FillsTheSettings_AndSaveStoresThem()
	{
		UserSettings.CellPhoneNumber = "5551234567";
		UserSettings.pwd = "secret";
		// The settings file holds three providers; id 2 is expected to appear as the selected
		// name.
		UserSettings.UploadProvider = 2;
		Registration.RegistrationCode = "CODE-1";
		frmMain frm = ShowMain();

		Assert.Equal("(555) 123-4567", frm.txtPhoneNumber.Text);
		Assert.Equal("secret", frm.txtPassword.Text);
		Assert.Equal("Star Tones", frm.cmbProvider.Text);
		Assert.Equal(3, frm.cmbProvider.Items.Count);
		Assert.Equal("CODE-1", frm.txtRegistrationCode.Text);

		frm.txtPhoneNumber.Text = "555.987 6543";
		frm.txtPassword.Text = "other";
		// Index 1 is expected to store provider id 1, following the order of the provider nodes in
		// the settings file.
		frm.cmbProvider.SelectedIndex = 1;
		frm.txtRegistrationCode.Text = "CODE-2";
		frm.btnSave.PerformClick();

		Assert.Equal("5559876543", UserSettings.CellPhoneNumber);
		Assert.Equal("(555) 987-6543", frm.txtPhoneNumber.Text);
		Assert.Equal("other", UserSettings.pwd);
		Assert.Equal(1, UserSettings.UploadProvider);
		Assert.Equal("CODE-2", Registration.RegistrationCode);
	}

	[Fact]
	public void Load_SelectsTheDefaultProvider_ForAnUnknownOne()
	{
		// Id 7 matches no provider node, so the load falls back to the default.
		UserSettings.UploadProvider = 7;
		frmMain frm = ShowMain();
		Assert.Equal(Helpers.GetDefaultProviderID(), frm.cmbProvider.SelectedIndex);
	}

	[Fact]
	public void SelectCDTrack_OpensTheChosenTrack_AndPlayShowsItsPosition()
	{
		frmMain frm = ShowMain();
		Assert.False(frm.btnPlay.Enabled);
		// The dialog is modal: a timer on this thread picks track 2 in it and presses OK.
		Timer tmrDialog = new Timer();
		tmrDialog.Interval = 200;
		tmrDialog.Tick += delegate(object sender, EventArgs e) {
			foreach (Form f in Application.OpenForms) {
				frmSelectCDTrack frmTrack = f as frmSelectCDTrack;
				if (frmTrack != null && frmTrack.Visible) {
					tmrDialog.Stop();
					// Item 1 is track 2, which is 245000 ms long.
					frmTrack.lvwAvailableTracks.Items[1].Selected = true;
					frmTrack.btnOK.PerformClick();
					return;
				}
			}
		};
		tmrDialog.Start();
		frm.btnSelectCDTrack.PerformClick();

		Assert.Equal("Drive D: track 2 (04:05)", frm.lblTrack.Text);
		Assert.True(frm.btnPlay.Enabled && frm.btnPause.Enabled && frm.btnStop.Enabled);
		Assert.True(frm.cdDevice.AutoRefreshStatus);

		frm.btnPlay.PerformClick();
		Assert.Equal(GeneralDevice.PlayStatus.Playing, frm.cdDevice.StatusPlay);
		Assert.Equal(2, frm.cdDevice.CurrentTrack);
		// The label is expected to be filled by a status event before the click returns.
		Assert.Equal("00:00 / 04:05", frm.lblPosition.Text);

		frm.Close();
		// Closing the form runs frmMain_Closed, which closes the device.
		Assert.Equal(GeneralDevice.DeviceStatus.Closed, frm.cdDevice.StatusDevice);
	}

	[Fact]
	public void SelectCDTrack_ListsTheDisc_AndReturnsTheChosenTrack()
	{
		frmSelectCDTrack frm = new frmSelectCDTrack();
		_Form = frm;
		frm.Show();
		Assert.Equal(3, frm.lvwAvailableTracks.Items.Count);
		// Subitem 2 of the third row marks the track ending in "d" as data.
		Assert.Equal("data", frm.lvwAvailableTracks.Items[2].SubItems[2].Text);
		Assert.True(frm.btnOK.Enabled);
		frm.ListTracks('D');
		// Listing the same drive again keeps three rows rather than adding to them.
		Assert.Equal(3, frm.lvwAvailableTracks.Items.Count);

		frm.lvwAvailableTracks.Items[1].Selected = true;
		frm.btnOK.PerformClick();
		Assert.Equal(DialogResult.OK, frm.DialogResult);
		Assert.Equal('D', frm.SelectedDrive);
		Assert.Equal(2, frm.SelectedTrack);

		frm.lvwAvailableTracks.SelectedItems.Clear();
		frm.lvwAvailableTracks.Items[0].Selected = true;
		// OnDoubleClick is protected, so reflection calls it to act as a double click, which
		// selects track 1 and closes the dialog.
		typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm.lvwAvailableTracks, new object[] { EventArgs.Empty });
		Assert.Equal(1, frm.SelectedTrack);
	}

	[Fact]
	public void Settings_MoveAValueFromAnOlderKeyToTheCurrentOne()
	{
		Interaction.SaveSetting("Ringtone Ripper", "Settings", "UploadProvider", "");
		// Both older keys hold a value; the test expects 2, the value written last here, to win
		// when the current key is empty.
		Interaction.SaveSetting("Planet Ringtone", "Settings", "UploadProvider", "1");
		Interaction.SaveSetting("Mobile Sound Labs", "Settings", "UploadProvider", "2");
		Assert.Equal(2, UserSettings.UploadProvider);
		Assert.Equal("2", Interaction.GetSetting("Ringtone Ripper", "Settings", "UploadProvider", ""));
		Assert.Equal("", Interaction.GetSetting("Mobile Sound Labs", "Settings", "UploadProvider", ""));
		Assert.Equal("", Interaction.GetSetting("Planet Ringtone", "Settings", "UploadProvider", ""));

		// Only "Mobile Sound Labs" holds the value, and "Planet Ringtone" has none to delete.
		Interaction.SaveSetting("Ringtone Ripper", "Settings", "SetingsDisplayed", "");
		// Saving and then deleting leaves this older key with no value to delete later.
		Interaction.SaveSetting("Planet Ringtone", "Settings", "SetingsDisplayed", "");
		Interaction.DeleteSetting("Planet Ringtone", "Settings", "SetingsDisplayed");
		Interaction.SaveSetting("Mobile Sound Labs", "Settings", "SetingsDisplayed", "True");
		Assert.True(UserSettings.SettingsDisplayed);

		Interaction.SaveSetting("Ringtone Ripper", "Registration", "Registration Code", "");
		Interaction.SaveSetting("Planet Ringtone", "Registration", "Registration Code", "OLD-1");
		// Reading the property runs its migration; the result itself is thrown away.
		Registration.RegistrationCode.ToString();
		Assert.Equal("OLD-1", Interaction.GetSetting("Ringtone Ripper", "Registration", "Registration Code", ""));
		Assert.Equal("", Interaction.GetSetting("Planet Ringtone", "Registration", "Registration Code", ""));
	}
}
