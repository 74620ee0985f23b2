namespace JetKTV2025;

partial class Form1
{
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.labSongID = new System.Windows.Forms.Label();
		this.labNowTitle = new System.Windows.Forms.Label();
		this.labStatus = new System.Windows.Forms.Label();
		this.labTime = new System.Windows.Forms.Label();
		this.labVolume = new System.Windows.Forms.Label();
		this.lstFilename = new System.Windows.Forms.ListBox();
		this.lstQue = new System.Windows.Forms.ListBox();
		this.lstMenu = new System.Windows.Forms.ListBox();
		this.chkFixSinger = new System.Windows.Forms.CheckBox();
		this.chkVocalRemover = new System.Windows.Forms.CheckBox();
		this.btnPause = new System.Windows.Forms.Button();
		this.btnStop = new System.Windows.Forms.Button();
		this.btnCut = new System.Windows.Forms.Button();
		this.btnPitchDown = new System.Windows.Forms.Button();
		this.btnPitch = new System.Windows.Forms.Button();
		this.btnPitchUp = new System.Windows.Forms.Button();
		this.btnKaraoke = new System.Windows.Forms.Button();
		this.btnStereo = new System.Windows.Forms.Button();
		this.btnZoomMode = new System.Windows.Forms.Button();
		this.btnClean = new System.Windows.Forms.Button();
		this.btnShuffle = new System.Windows.Forms.Button();
		this.btnDelete = new System.Windows.Forms.Button();
		this.btnInsert = new System.Windows.Forms.Button();
		this.btnPaste = new System.Windows.Forms.Button();
		this.timerMpv = new System.Windows.Forms.Timer(this.components);
		this.SuspendLayout();
		// 
		// labSongID
		// 
		this.labSongID.Location = new System.Drawing.Point(12, 12);
		this.labSongID.Name = "labSongID";
		this.labSongID.Size = new System.Drawing.Size(200, 50);
		this.labSongID.Text = "";
		this.labSongID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.labSongID.Font = new System.Drawing.Font("Microsoft JhengHei", 24F);
		this.labSongID.ForeColor = System.Drawing.Color.Red;
		// 
		// labNowTitle
		// 
		this.labNowTitle.Location = new System.Drawing.Point(220, 12);
		this.labNowTitle.Name = "labNowTitle";
		this.labNowTitle.Size = new System.Drawing.Size(580, 24);
		this.labNowTitle.Text = "";
		this.labNowTitle.Font = new System.Drawing.Font("Microsoft JhengHei", 12F);
		// 
		// labStatus
		// 
		this.labStatus.Location = new System.Drawing.Point(220, 40);
		this.labStatus.Name = "labStatus";
		this.labStatus.Size = new System.Drawing.Size(420, 24);
		this.labStatus.Text = "就緒";
		// 
		// labTime
		// 
		this.labTime.Location = new System.Drawing.Point(640, 40);
		this.labTime.Name = "labTime";
		this.labTime.Size = new System.Drawing.Size(160, 24);
		this.labTime.Text = "--:-- / --:--";
		// 
		// labVolume
		// 
		this.labVolume.Location = new System.Drawing.Point(12, 70);
		this.labVolume.Name = "labVolume";
		this.labVolume.Size = new System.Drawing.Size(200, 24);
		this.labVolume.Text = "";
		// 
		// lstFilename
		// 
		this.lstFilename.Location = new System.Drawing.Point(12, 100);
		this.lstFilename.Name = "lstFilename";
		this.lstFilename.Size = new System.Drawing.Size(380, 264);
		// 
		// lstQue
		// 
		this.lstQue.Location = new System.Drawing.Point(12, 370);
		this.lstQue.Name = "lstQue";
		this.lstQue.Size = new System.Drawing.Size(380, 56);
		this.lstQue.AllowDrop = true;
		this.lstQue.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstQue_DragEnter);
		this.lstQue.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstQue_DragDrop);
		// 
		// lstMenu
		// 
		this.lstMenu.Location = new System.Drawing.Point(400, 100);
		this.lstMenu.Name = "lstMenu";
		this.lstMenu.Size = new System.Drawing.Size(400, 290);
		this.lstMenu.Font = new System.Drawing.Font("Microsoft JhengHei", 12F);
		// 
		// chkFixSinger
		// 
		this.chkFixSinger.Location = new System.Drawing.Point(400, 396);
		this.chkFixSinger.Name = "chkFixSinger";
		this.chkFixSinger.Size = new System.Drawing.Size(120, 24);
		this.chkFixSinger.Text = "固定歌者";
		// 
		// chkVocalRemover
		// 
		this.chkVocalRemover.Location = new System.Drawing.Point(530, 396);
		this.chkVocalRemover.Name = "chkVocalRemover";
		this.chkVocalRemover.Size = new System.Drawing.Size(120, 24);
		this.chkVocalRemover.Text = "人聲消除";
		// 
		// btnPause
		// 
		this.btnPause.Location = new System.Drawing.Point(12, 436);
		this.btnPause.Name = "btnPause";
		this.btnPause.Size = new System.Drawing.Size(80, 32);
		this.btnPause.Text = "⏸\uFE0E";
		this.btnPause.Enabled = false;
		this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
		// 
		// btnStop
		// 
		this.btnStop.Location = new System.Drawing.Point(100, 436);
		this.btnStop.Name = "btnStop";
		this.btnStop.Size = new System.Drawing.Size(80, 32);
		this.btnStop.Text = "停止";
		this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
		// 
		// btnCut
		// 
		this.btnCut.Location = new System.Drawing.Point(188, 436);
		this.btnCut.Name = "btnCut";
		this.btnCut.Size = new System.Drawing.Size(80, 32);
		this.btnCut.Text = "切歌";
		this.btnCut.Click += new System.EventHandler(this.btnCut_Click);
		// 
		// btnPitchDown
		// 
		this.btnPitchDown.Location = new System.Drawing.Point(276, 436);
		this.btnPitchDown.Name = "btnPitchDown";
		this.btnPitchDown.Size = new System.Drawing.Size(80, 32);
		this.btnPitchDown.Text = "降調";
		this.btnPitchDown.Enabled = false;
		this.btnPitchDown.Click += new System.EventHandler(this.btnPitchDown_Click);
		// 
		// btnPitch
		// 
		this.btnPitch.Location = new System.Drawing.Point(364, 436);
		this.btnPitch.Name = "btnPitch";
		this.btnPitch.Size = new System.Drawing.Size(80, 32);
		this.btnPitch.Text = "原調";
		this.btnPitch.Enabled = false;
		this.btnPitch.Click += new System.EventHandler(this.btnPitch_Click);
		// 
		// btnPitchUp
		// 
		this.btnPitchUp.Location = new System.Drawing.Point(452, 436);
		this.btnPitchUp.Name = "btnPitchUp";
		this.btnPitchUp.Size = new System.Drawing.Size(80, 32);
		this.btnPitchUp.Text = "升調";
		this.btnPitchUp.Enabled = false;
		this.btnPitchUp.Click += new System.EventHandler(this.btnPitchUp_Click);
		// 
		// btnKaraoke
		// 
		this.btnKaraoke.Location = new System.Drawing.Point(540, 436);
		this.btnKaraoke.Name = "btnKaraoke";
		this.btnKaraoke.Size = new System.Drawing.Size(80, 32);
		this.btnKaraoke.Text = "伴唱/原唱";
		this.btnKaraoke.Click += new System.EventHandler(this.btnKaraoke_Click);
		// 
		// btnStereo
		// 
		this.btnStereo.Location = new System.Drawing.Point(628, 436);
		this.btnStereo.Name = "btnStereo";
		this.btnStereo.Size = new System.Drawing.Size(80, 32);
		this.btnStereo.Text = "立體聲";
		this.btnStereo.Click += new System.EventHandler(this.btnStereo_Click);
		// 
		// btnZoomMode
		// 
		this.btnZoomMode.Location = new System.Drawing.Point(716, 436);
		this.btnZoomMode.Name = "btnZoomMode";
		this.btnZoomMode.Size = new System.Drawing.Size(84, 32);
		this.btnZoomMode.Text = "比例";
		this.btnZoomMode.Click += new System.EventHandler(this.btnZoomMode_Click);
		// 
		// btnClean
		// 
		this.btnClean.Location = new System.Drawing.Point(12, 476);
		this.btnClean.Name = "btnClean";
		this.btnClean.Size = new System.Drawing.Size(80, 32);
		this.btnClean.Text = "清除";
		this.btnClean.Enabled = false;
		// 
		// btnShuffle
		// 
		this.btnShuffle.Location = new System.Drawing.Point(100, 476);
		this.btnShuffle.Name = "btnShuffle";
		this.btnShuffle.Size = new System.Drawing.Size(80, 32);
		this.btnShuffle.Text = "亂序";
		this.btnShuffle.Enabled = false;
		// 
		// btnDelete
		// 
		this.btnDelete.Location = new System.Drawing.Point(188, 476);
		this.btnDelete.Name = "btnDelete";
		this.btnDelete.Size = new System.Drawing.Size(80, 32);
		this.btnDelete.Text = "刪除";
		this.btnDelete.Enabled = false;
		// 
		// btnInsert
		// 
		this.btnInsert.Location = new System.Drawing.Point(276, 476);
		this.btnInsert.Name = "btnInsert";
		this.btnInsert.Size = new System.Drawing.Size(80, 32);
		this.btnInsert.Text = "插播";
		this.btnInsert.Enabled = false;
		// 
		// btnPaste
		// 
		this.btnPaste.Location = new System.Drawing.Point(364, 476);
		this.btnPaste.Name = "btnPaste";
		this.btnPaste.Size = new System.Drawing.Size(80, 32);
		this.btnPaste.Text = "貼上";
		this.btnPaste.Enabled = false;
		// 
		// timerMpv
		// 
		this.timerMpv.Interval = 200;
		this.timerMpv.Tick += new System.EventHandler(this.timerMpv_Tick);
		// 
		// Form1
		// 
		this.ClientSize = new System.Drawing.Size(812, 520);
		this.Controls.Add(this.labSongID);
		this.Controls.Add(this.labNowTitle);
		this.Controls.Add(this.labStatus);
		this.Controls.Add(this.labTime);
		this.Controls.Add(this.labVolume);
		this.Controls.Add(this.lstFilename);
		this.Controls.Add(this.lstQue);
		this.Controls.Add(this.lstMenu);
		this.Controls.Add(this.chkFixSinger);
		this.Controls.Add(this.chkVocalRemover);
		this.Controls.Add(this.btnPause);
		this.Controls.Add(this.btnStop);
		this.Controls.Add(this.btnCut);
		this.Controls.Add(this.btnPitchDown);
		this.Controls.Add(this.btnPitch);
		this.Controls.Add(this.btnPitchUp);
		this.Controls.Add(this.btnKaraoke);
		this.Controls.Add(this.btnStereo);
		this.Controls.Add(this.btnZoomMode);
		this.Controls.Add(this.btnClean);
		this.Controls.Add(this.btnShuffle);
		this.Controls.Add(this.btnDelete);
		this.Controls.Add(this.btnInsert);
		this.Controls.Add(this.btnPaste);
		this.KeyPreview = true;
		this.Name = "Form1";
		this.Text = "JetKTV2025";
		this.Load += new System.EventHandler(this.Form1_Load);
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
		this.ResumeLayout(false);
	}

	internal System.Windows.Forms.Label labSongID;
	internal System.Windows.Forms.Label labNowTitle;
	internal System.Windows.Forms.Label labStatus;
	internal System.Windows.Forms.Label labTime;
	internal System.Windows.Forms.Label labVolume;
	internal System.Windows.Forms.ListBox lstFilename;
	internal System.Windows.Forms.ListBox lstQue;
	internal System.Windows.Forms.ListBox lstMenu;
	internal System.Windows.Forms.CheckBox chkFixSinger;
	internal System.Windows.Forms.CheckBox chkVocalRemover;
	internal System.Windows.Forms.Button btnPause;
	internal System.Windows.Forms.Button btnStop;
	internal System.Windows.Forms.Button btnCut;
	internal System.Windows.Forms.Button btnPitchDown;
	internal System.Windows.Forms.Button btnPitch;
	internal System.Windows.Forms.Button btnPitchUp;
	internal System.Windows.Forms.Button btnKaraoke;
	internal System.Windows.Forms.Button btnStereo;
	internal System.Windows.Forms.Button btnZoomMode;
	internal System.Windows.Forms.Button btnClean;
	internal System.Windows.Forms.Button btnShuffle;
	internal System.Windows.Forms.Button btnDelete;
	internal System.Windows.Forms.Button btnInsert;
	internal System.Windows.Forms.Button btnPaste;
	internal System.Windows.Forms.Timer timerMpv;
}
