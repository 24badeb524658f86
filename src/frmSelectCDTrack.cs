/*
 * Dialog for choosing an audio track from a CD. On load it fills the drive list from
 * Ripper.CDDrive, and selecting a drive lists that disc's tracks. OK is enabled only when at least
 * one audio track is found. OK or a double-click stores the drive letter and 1-based track number,
 * sets DialogResult to OK and hides the form, so the caller can read SelectedDrive and
 * SelectedTrack afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

public class frmSelectCDTrack : System.Windows.Forms.Form
{

	#region " Windows Form Designer generated code "

	public frmSelectCDTrack()
	{
		//This call is required by the Windows Form Designer.
		InitializeComponent();

	}

	//Form overrides dispose to clean up the component list.
	protected override void Dispose(bool disposing)
	{
		if (disposing) {
		}
		base.Dispose(disposing);
	}

	//Required by the Windows Form Designer
	internal System.Windows.Forms.ListView lvwAvailableTracks;
	internal System.Windows.Forms.Button btnOK;
	internal System.Windows.Forms.Button btnCancel;
	internal System.Windows.Forms.Label lblCDDrive;
	internal System.Windows.Forms.Label lblCDTracks;
	internal System.Windows.Forms.ColumnHeader Track;
	internal System.Windows.Forms.Label lblSelectSong;
	[System.Diagnostics.DebuggerStepThrough()]
	
	private void InitializeComponent()
	{
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSelectCDTrack));
		this.lvwAvailableTracks = new System.Windows.Forms.ListView();
		this.Track = new System.Windows.Forms.ColumnHeader();
		this.lblCDDrive = new System.Windows.Forms.Label();
		this.lblCDTracks = new System.Windows.Forms.Label();
		this.cmbCDDrive = new System.Windows.Forms.ComboBox();
		this.btnOK = new System.Windows.Forms.Button();
		this.btnCancel = new System.Windows.Forms.Button();
		this.lblSelectSong = new System.Windows.Forms.Label();
		this.SuspendLayout();
		//
		//lvwAvailableTracks
		//
		this.lvwAvailableTracks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.Track});
		this.lvwAvailableTracks.FullRowSelect = true;
		this.lvwAvailableTracks.Location = new System.Drawing.Point(184, 48);
		this.lvwAvailableTracks.Name = "lvwAvailableTracks";
		this.lvwAvailableTracks.Size = new System.Drawing.Size(64, 200);
		this.lvwAvailableTracks.TabIndex = 3;
		this.lvwAvailableTracks.View = System.Windows.Forms.View.Details;
		this.lvwAvailableTracks.DoubleClick += new System.EventHandler(lvwAvailableTracks_DoubleClick);
		this.lvwAvailableTracks.SelectedIndexChanged += new System.EventHandler(lvwAvailableTracks_SelectedIndexChanged);
		//
		//Track
		//
		this.Track.Text = "Song";
		//
		//lblCDDrive
		//
		this.lblCDDrive.ForeColor = System.Drawing.Color.White;
		this.lblCDDrive.Location = new System.Drawing.Point(8, 8);
		this.lblCDDrive.Name = "lblCDDrive";
		this.lblCDDrive.Size = new System.Drawing.Size(112, 14);
		this.lblCDDrive.TabIndex = 4;
		this.lblCDDrive.Text = "Please Select Drive";
		//
		//lblCDTracks
		//
		this.lblCDTracks.Location = new System.Drawing.Point(8, 40);
		this.lblCDTracks.Name = "lblCDTracks";
		this.lblCDTracks.Size = new System.Drawing.Size(100, 11);
		this.lblCDTracks.TabIndex = 5;
		this.lblCDTracks.Text = "CD Tracks";
		//
		//cmbCDDrive
		//
		this.cmbCDDrive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cmbCDDrive.Location = new System.Drawing.Point(144, 8);
		this.cmbCDDrive.Name = "cmbCDDrive";
		this.cmbCDDrive.Size = new System.Drawing.Size(104, 21);
		this.cmbCDDrive.TabIndex = 6;
		this.cmbCDDrive.SelectedIndexChanged += new System.EventHandler(cmbCDDrive_SelectedIndexChanged);
		//
		//btnOK
		//
		this.btnOK.BackColor = System.Drawing.SystemColors.Control;
		this.btnOK.Location = new System.Drawing.Point(16, 224);
		this.btnOK.Name = "btnOK";
		this.btnOK.TabIndex = 7;
		this.btnOK.Text = "OK";
		this.btnOK.Click += new System.EventHandler(btnOK_Click);
		//
		//btnCancel
		//
		this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
		this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnCancel.Location = new System.Drawing.Point(96, 224);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.TabIndex = 8;
		this.btnCancel.Text = "Cancel";
		this.btnCancel.Visible = false;
		this.btnCancel.Click += new System.EventHandler(btnCancel_Click);
		//
		//lblSelectSong
		//
		this.lblSelectSong.ForeColor = System.Drawing.Color.White;
		this.lblSelectSong.Location = new System.Drawing.Point(8, 56);
		this.lblSelectSong.Name = "lblSelectSong";
		this.lblSelectSong.Size = new System.Drawing.Size(168, 14);
		this.lblSelectSong.TabIndex = 9;
		this.lblSelectSong.Text = "Please Select a Song from CD";
		//
		//frmSelectCDTrack
		//
		this.AcceptButton = this.btnOK;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.Black;
		this.CancelButton = this.btnCancel;
		this.ClientSize = new System.Drawing.Size(266, 255);
		this.Controls.Add(this.lblSelectSong);
		this.Controls.Add(this.btnCancel);
		this.Controls.Add(this.btnOK);
		this.Controls.Add(this.cmbCDDrive);
		this.Controls.Add(this.lblCDTracks);
		this.Controls.Add(this.lblCDDrive);
		this.Controls.Add(this.lvwAvailableTracks);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmSelectCDTrack";
		this.Load += new System.EventHandler(frmSelectCDTrack_Load);
		this.ResumeLayout(false);

	}

	#endregion

	/// <summary>
	/// A value of -1 means no track has been chosen. Load and Cancel reset both fields, so a caller
	/// should check DialogResult before using them.
	/// </summary>
	private int _SelectedTrack = - 1;
	private char _SelectedDrive = '-';
	public int SelectedTrack
	{
		get { return _SelectedTrack; }
		set { _SelectedTrack = value; }
	}

	public char SelectedDrive
	{
		get { return _SelectedDrive; }
		set { _SelectedDrive = value; }
	}
	internal System.Windows.Forms.ComboBox cmbCDDrive;

	private void frmSelectCDTrack_Load(object sender, System.EventArgs e)
	{
		char[] driveLetters = Ripper.CDDrive.GetCDDriveLetters();
		SelectedTrack = - 1;
		SelectedDrive = ' ';
		btnOK.Enabled = false;
		lvwAvailableTracks.Items.Clear();
		cmbCDDrive.Items.Clear();
		foreach (char c in driveLetters) {
			cmbCDDrive.Items.Add(c.ToString());
		}

		if (cmbCDDrive.Items.Count > 0) {
			// Setting the index raises SelectedIndexChanged, so the first drive's tracks are
			// listed as soon as the form loads.
			cmbCDDrive.SelectedIndex = 0;
		} else {
			lvwAvailableTracks.Enabled = false;
			btnOK.Enabled = false;
		}
	}

	/// <summary>
	/// Opens the drive afresh on each call and always closes and disposes it in finally. If the
	/// disc is not ready or cannot be refreshed, the list stays empty and OK stays disabled.
	/// </summary>
	public void ListTracks(char Drive)
	{
		Ripper.CDDrive cdDrive = new Ripper.CDDrive();
		btnOK.Enabled = false;
		lvwAvailableTracks.Items.Clear();
		if (!cdDrive.Open(Drive)) {
			MessageBox.Show("CD drive could not be opened");
			btnOK.Enabled = false;
			return;
		}
		try {
			if (cdDrive.IsCDReady() && cdDrive.Refresh()) {
				int numtracks = cdDrive.GetNumTracks();
				for (int t = 1; t <= numtracks; t++) {
					// The sub-items are the track number, size and "audio" or "data". With only
					// one column header, just the number is visible, but CreateTrack reads the
					// third sub-item to accept only audio tracks.
					ListViewItem lvItem = new ListViewItem(new string[] {
                        t.ToString(),
                        cdDrive.TrackSize(t).ToString(),
                        cdDrive.IsAudioTrack(t) ? "audio" : "data"
                    });
					if (cdDrive.IsAudioTrack(t))
						btnOK.Enabled = true;
					lvwAvailableTracks.Items.Add(lvItem);
				}
			}
		} catch (Exception ex) {
			System.Diagnostics.Debug.WriteLine(ex.ToString());
			MessageBox.Show("The tracks of the CD could not be read");
		} finally {
			cdDrive.Close();
			cdDrive.Dispose();
			cdDrive = null;
		}
    }

	private void cmbCDDrive_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		if (cmbCDDrive.SelectedIndex >= 0) {
			// Each entry is a one-character drive letter, so the first character is the drive to
			// open.
			ListTracks(cmbCDDrive.Text.ToCharArray()[0]);
		}
	}

	private void btnOK_Click(object sender, System.EventArgs e)
	{
        CreateTrack();
    }

    private void CreateTrack()
    {
        if (lvwAvailableTracks.SelectedItems.Count > 0 && cmbCDDrive.SelectedIndex>-1 && lvwAvailableTracks.SelectedItems[0].SubItems[2].Text == "audio")
        {
            // Rows are added in track order starting at 1, so the row index plus one is the track
            // number. For example, the third row, index 2, gives track 3.
            SelectedTrack = lvwAvailableTracks.SelectedItems[0].Index + 1;
            SelectedDrive = cmbCDDrive.SelectedItem.ToString().ToCharArray()[0];
            DialogResult = DialogResult.OK;
            Hide();
        }
        else
        {
            MessageBox.Show("Please select a song from the CD to proceed.", "Ringtone Maker");
        }
    }

    private void btnCancel_Click(object sender, System.EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		SelectedTrack = - 1;
		SelectedDrive = ' ';
		Hide();
	}

	private void lvwAvailableTracks_SelectedIndexChanged(object sender, System.EventArgs e)
	{

	}

    private void lvwAvailableTracks_DoubleClick(object sender, EventArgs e)
    {
        CreateTrack();
    }
}
