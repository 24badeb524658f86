/*
 * Gives the main window of the ringtone tool, which loads and saves the user's phone number,
 * password, upload provider and registration code, and plays one chosen CD track. The provider
 * list comes from the provider nodes of the settings XML, and the combo box shows them in that
 * same order, so a combo index picks its provider node again on Save. Choosing a track runs the
 * modal track dialog, opens its drive on the shared cdDevice and only then enables Play, Pause and
 * Stop. Status events from cdDevice keep the position label current, and closing the form closes
 * the device.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using SolneTia;

public class frmMain : System.Windows.Forms.Form
{

	#region " Windows Form Designer generated code "

	public frmMain()
	{
		//This call is required by the Windows Form Designer.
		InitializeComponent();

		// Field initializers run before the constructor body, so cdDevice already exists when its
		// events are subscribed here.
		cdDevice.StatusEH += new GeneralDevice.StatusEventHandler(cdDevice_StatusEH);
		cdDevice.ErrorEH += new GeneralDevice.ErrorEventHandler(cdDevice_ErrorEH);
	}

	//Form overrides dispose to clean up the component list.
	protected override void Dispose(bool disposing)
	{
		if (disposing) {
		}
		base.Dispose(disposing);
	}

	//Required by the Windows Form Designer
	internal System.Windows.Forms.Label lblPhoneNumber;
	internal System.Windows.Forms.TextBox txtPhoneNumber;
	internal System.Windows.Forms.Label lblPassword;
	internal System.Windows.Forms.TextBox txtPassword;
	internal System.Windows.Forms.Label lblProvider;
	internal System.Windows.Forms.ComboBox cmbProvider;
	internal System.Windows.Forms.Label lblRegistrationCode;
	internal System.Windows.Forms.TextBox txtRegistrationCode;
	internal System.Windows.Forms.Button btnSave;
	internal System.Windows.Forms.Button btnSelectCDTrack;
	internal System.Windows.Forms.Label lblTrack;
	internal System.Windows.Forms.Button btnPlay;
	internal System.Windows.Forms.Button btnPause;
	internal System.Windows.Forms.Button btnStop;
	internal System.Windows.Forms.Label lblPosition;
	[System.Diagnostics.DebuggerStepThrough()]

	private void InitializeComponent()
	{
		this.lblPhoneNumber = new System.Windows.Forms.Label();
		this.txtPhoneNumber = new System.Windows.Forms.TextBox();
		this.lblPassword = new System.Windows.Forms.Label();
		this.txtPassword = new System.Windows.Forms.TextBox();
		this.lblProvider = new System.Windows.Forms.Label();
		this.cmbProvider = new System.Windows.Forms.ComboBox();
		this.lblRegistrationCode = new System.Windows.Forms.Label();
		this.txtRegistrationCode = new System.Windows.Forms.TextBox();
		this.btnSave = new System.Windows.Forms.Button();
		this.btnSelectCDTrack = new System.Windows.Forms.Button();
		this.lblTrack = new System.Windows.Forms.Label();
		this.btnPlay = new System.Windows.Forms.Button();
		this.btnPause = new System.Windows.Forms.Button();
		this.btnStop = new System.Windows.Forms.Button();
		this.lblPosition = new System.Windows.Forms.Label();
		this.SuspendLayout();
		//
		//lblPhoneNumber
		//
		this.lblPhoneNumber.ForeColor = System.Drawing.Color.White;
		this.lblPhoneNumber.Location = new System.Drawing.Point(8, 12);
		this.lblPhoneNumber.Name = "lblPhoneNumber";
		this.lblPhoneNumber.Size = new System.Drawing.Size(112, 14);
		this.lblPhoneNumber.TabIndex = 0;
		this.lblPhoneNumber.Text = "Phone Number";
		//
		//txtPhoneNumber
		//
		this.txtPhoneNumber.Location = new System.Drawing.Point(128, 8);
		this.txtPhoneNumber.Name = "txtPhoneNumber";
		this.txtPhoneNumber.Size = new System.Drawing.Size(176, 20);
		this.txtPhoneNumber.TabIndex = 1;
		//
		//lblPassword
		//
		this.lblPassword.ForeColor = System.Drawing.Color.White;
		this.lblPassword.Location = new System.Drawing.Point(8, 38);
		this.lblPassword.Name = "lblPassword";
		this.lblPassword.Size = new System.Drawing.Size(112, 14);
		this.lblPassword.TabIndex = 2;
		this.lblPassword.Text = "Password";
		//
		//txtPassword
		//
		this.txtPassword.Location = new System.Drawing.Point(128, 34);
		this.txtPassword.Name = "txtPassword";
		this.txtPassword.PasswordChar = '*';
		this.txtPassword.Size = new System.Drawing.Size(176, 20);
		this.txtPassword.TabIndex = 3;
		//
		//lblProvider
		//
		this.lblProvider.ForeColor = System.Drawing.Color.White;
		this.lblProvider.Location = new System.Drawing.Point(8, 64);
		this.lblProvider.Name = "lblProvider";
		this.lblProvider.Size = new System.Drawing.Size(112, 14);
		this.lblProvider.TabIndex = 4;
		this.lblProvider.Text = "Ringtone Provider";
		//
		//cmbProvider
		//
		this.cmbProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cmbProvider.Location = new System.Drawing.Point(128, 60);
		this.cmbProvider.Name = "cmbProvider";
		this.cmbProvider.Size = new System.Drawing.Size(176, 21);
		this.cmbProvider.TabIndex = 5;
		//
		//lblRegistrationCode
		//
		this.lblRegistrationCode.ForeColor = System.Drawing.Color.White;
		this.lblRegistrationCode.Location = new System.Drawing.Point(8, 90);
		this.lblRegistrationCode.Name = "lblRegistrationCode";
		this.lblRegistrationCode.Size = new System.Drawing.Size(112, 14);
		this.lblRegistrationCode.TabIndex = 6;
		this.lblRegistrationCode.Text = "Registration Code";
		//
		//txtRegistrationCode
		//
		this.txtRegistrationCode.Location = new System.Drawing.Point(128, 86);
		this.txtRegistrationCode.Name = "txtRegistrationCode";
		this.txtRegistrationCode.Size = new System.Drawing.Size(176, 20);
		this.txtRegistrationCode.TabIndex = 7;
		//
		//btnSave
		//
		this.btnSave.BackColor = System.Drawing.SystemColors.Control;
		this.btnSave.Location = new System.Drawing.Point(229, 114);
		this.btnSave.Name = "btnSave";
		this.btnSave.TabIndex = 8;
		this.btnSave.Text = "Save";
		this.btnSave.Click += new System.EventHandler(btnSave_Click);
		//
		//btnSelectCDTrack
		//
		this.btnSelectCDTrack.BackColor = System.Drawing.SystemColors.Control;
		this.btnSelectCDTrack.Location = new System.Drawing.Point(8, 156);
		this.btnSelectCDTrack.Name = "btnSelectCDTrack";
		this.btnSelectCDTrack.Size = new System.Drawing.Size(112, 23);
		this.btnSelectCDTrack.TabIndex = 9;
		this.btnSelectCDTrack.Text = "Select CD Track";
		this.btnSelectCDTrack.Click += new System.EventHandler(btnSelectCDTrack_Click);
		//
		//lblTrack
		//
		this.lblTrack.ForeColor = System.Drawing.Color.White;
		this.lblTrack.Location = new System.Drawing.Point(128, 161);
		this.lblTrack.Name = "lblTrack";
		this.lblTrack.Size = new System.Drawing.Size(176, 14);
		this.lblTrack.TabIndex = 10;
		//
		//btnPlay
		//
		this.btnPlay.BackColor = System.Drawing.SystemColors.Control;
		this.btnPlay.Enabled = false;
		this.btnPlay.Location = new System.Drawing.Point(8, 188);
		this.btnPlay.Name = "btnPlay";
		this.btnPlay.TabIndex = 11;
		this.btnPlay.Text = "Play";
		this.btnPlay.Click += new System.EventHandler(btnPlay_Click);
		//
		//btnPause
		//
		this.btnPause.BackColor = System.Drawing.SystemColors.Control;
		this.btnPause.Enabled = false;
		this.btnPause.Location = new System.Drawing.Point(88, 188);
		this.btnPause.Name = "btnPause";
		this.btnPause.TabIndex = 12;
		this.btnPause.Text = "Pause";
		this.btnPause.Click += new System.EventHandler(btnPause_Click);
		//
		//btnStop
		//
		this.btnStop.BackColor = System.Drawing.SystemColors.Control;
		this.btnStop.Enabled = false;
		this.btnStop.Location = new System.Drawing.Point(168, 188);
		this.btnStop.Name = "btnStop";
		this.btnStop.TabIndex = 13;
		this.btnStop.Text = "Stop";
		this.btnStop.Click += new System.EventHandler(btnStop_Click);
		//
		//lblPosition
		//
		this.lblPosition.ForeColor = System.Drawing.Color.White;
		this.lblPosition.Location = new System.Drawing.Point(8, 222);
		this.lblPosition.Name = "lblPosition";
		this.lblPosition.Size = new System.Drawing.Size(296, 14);
		this.lblPosition.TabIndex = 14;
		//
		//frmMain
		//
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.Black;
		this.ClientSize = new System.Drawing.Size(312, 247);
		this.Controls.Add(this.lblPosition);
		this.Controls.Add(this.btnStop);
		this.Controls.Add(this.btnPause);
		this.Controls.Add(this.btnPlay);
		this.Controls.Add(this.lblTrack);
		this.Controls.Add(this.btnSelectCDTrack);
		this.Controls.Add(this.btnSave);
		this.Controls.Add(this.txtRegistrationCode);
		this.Controls.Add(this.lblRegistrationCode);
		this.Controls.Add(this.cmbProvider);
		this.Controls.Add(this.lblProvider);
		this.Controls.Add(this.txtPassword);
		this.Controls.Add(this.lblPassword);
		this.Controls.Add(this.txtPhoneNumber);
		this.Controls.Add(this.lblPhoneNumber);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.Name = "frmMain";
		this.Text = "Ringtone Maker";
		this.Load += new System.EventHandler(frmMain_Load);
		this.Closed += new System.EventHandler(frmMain_Closed);
		this.ResumeLayout(false);

	}

	#endregion

	internal CDDevice cdDevice = new CDDevice();
	/// <summary>
	/// Holds -1 until a track is opened; Play stays disabled until then, so PlayTrack never
	/// receives -1.
	/// </summary>
	private int _SelectedTrack = - 1;

	private static XmlNodeList Providers()
	{
		return Helpers.SettingsFile.DocumentElement.SelectNodes("/ripper/providers/provider");
	}

	private void frmMain_Load(object sender, System.EventArgs e)
	{
		// The notice appears on the first load only, because the flag is set right after it is
		// shown.
		if (!UserSettings.SettingsDisplayed) {
			MessageBox.Show(Helpers.GetStartupNoticeText(), "Ringtone Maker");
			UserSettings.SettingsDisplayed = true;
		}
		txtPhoneNumber.Text = Helpers.FormattedPhoneNumber(UserSettings.CellPhoneNumber);
		txtPassword.Text = UserSettings.pwd;
		int iStoredID = UserSettings.UploadProvider;
		int iDefaultID = Helpers.GetDefaultProviderID();
		int iStored = - 1;
		int iDefault = - 1;
		cmbProvider.Items.Clear();
		foreach (XmlNode xNode in Providers()) {
			// A provider node whose id attribute is missing or not a number makes this line throw.
			int ID = int.Parse(xNode.Attributes.GetNamedItem("id").Value);
			if (ID == iStoredID)
				iStored = cmbProvider.Items.Count;
			if (ID == iDefaultID)
				iDefault = cmbProvider.Items.Count;
			cmbProvider.Items.Add(xNode.Attributes.GetNamedItem("name").Value);
		}
		// A stored provider that is not in the list falls back to the default; if neither is
		// found, the index is -1 and nothing is selected.
		cmbProvider.SelectedIndex = (iStored >= 0) ? iStored : iDefault;
		txtRegistrationCode.Text = Registration.RegistrationCode;
	}

	private void btnSave_Click(object sender, System.EventArgs e)
	{
		// The number is normalized and then shown formatted again, for example "555.987 6543" is
		// stored as "5559876543" and displayed as "(555) 987-6543".
		UserSettings.CellPhoneNumber = Helpers.PreparePhoneNumber(txtPhoneNumber.Text);
		txtPhoneNumber.Text = Helpers.FormattedPhoneNumber(UserSettings.CellPhoneNumber);
		UserSettings.pwd = txtPassword.Text;
		if (cmbProvider.SelectedIndex >= 0)
			UserSettings.UploadProvider = int.Parse(Providers()[cmbProvider.SelectedIndex].Attributes.GetNamedItem("id").Value);
		Registration.RegistrationCode = txtRegistrationCode.Text;
	}

	private void btnSelectCDTrack_Click(object sender, System.EventArgs e)
	{
		frmSelectCDTrack frmTrack = new frmSelectCDTrack();
		if (frmTrack.ShowDialog(this) == DialogResult.OK) {
			// The buttons and label are cleared first, so a failed open leaves no stale track that
			// could still be played.
			btnPlay.Enabled = btnPause.Enabled = btnStop.Enabled = false;
			lblTrack.Text = "";
			if (!cdDevice.OpenCD(frmTrack.SelectedDrive + ":\\")) {
				MessageBox.Show("CD drive " + frmTrack.SelectedDrive + ": could not be opened", "Ringtone Maker");
			} else {
				// Auto refresh is switched on at the device's current frequency, so StatusEH keeps
				// firing and updating lblPosition.
				cdDevice.SetAutoRefreshStatusAndFrequency(true, cdDevice.AutoRefreshFrequency);
				_SelectedTrack = frmTrack.SelectedTrack;
				// Tracks holds milliseconds indexed by track number, so track 2 at 245000 ms gives
				// 245 seconds, shown as "04:05".
				lblTrack.Text = string.Format("Drive {0}: track {1} ({2})", frmTrack.SelectedDrive, _SelectedTrack,
					GeneralDevice.GetHumanTimeFromSeconds((ulong)cdDevice.Tracks[_SelectedTrack] / 1000));
				lblPosition.Text = "";
				btnPlay.Enabled = btnPause.Enabled = btnStop.Enabled = true;
			}
		}
		// A form shown with ShowDialog is not disposed when it closes, so it is disposed here
		// after its values have been read.
		frmTrack.Dispose();
	}

	private void btnPlay_Click(object sender, System.EventArgs e)
	{
		cdDevice.PlayTrack(_SelectedTrack);
	}

	private void btnPause_Click(object sender, System.EventArgs e)
	{
		cdDevice.Pause();
	}

	private void btnStop_Click(object sender, System.EventArgs e)
	{
		cdDevice.Stop();
	}

	private void cdDevice_StatusEH(object sender, StatusEventArgs sea)
	{
		// The position arrives in milliseconds and is shown against the track's duration in
		// seconds.
		lblPosition.Text = GeneralDevice.GetHumanTimeFromSeconds(sea.PositionMS / 1000) + " / " + GeneralDevice.GetHumanTimeFromSeconds(cdDevice.DurationSeconds);
	}

	private void cdDevice_ErrorEH(object sender, ErrorEventArgs eea)
	{
		GlobalErrorHandler.HandleError(new Exception("MCI error " + eea.ErrorCode + ": " + eea.ErrorText), false);
	}

	private void frmMain_Closed(object sender, System.EventArgs e)
	{
		cdDevice.CloseDevice();
	}
}
