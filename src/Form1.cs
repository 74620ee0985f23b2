/*
 * Runs a karaoke player window: songs are queued from an SQLite song database, by drag-and-drop or
 * from a saved cache file, and played through libmpv. Two list boxes stay index-aligned: lstQue
 * holds file paths and lstFilename holds tab-separated display rows (singer, ID, blank, channel,
 * title). playNext takes row 0 from both and hands the path to mpv. A timer drains mpv events, and
 * each end of file calls doPlay, which calls playNext again. setPitch rebuilds the whole audio
 * filter chain from the shared Main flags each time pitch, vocal mode or track count changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Data.Sqlite;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace JetKTV2025;

public partial class Form1 : Form
{
	// libmpv 播放器
	[DllImport("libmpv-2.dll", CallingConvention = CallingConvention.Cdecl)]
	private static extern IntPtr mpv_create();
	[DllImport("libmpv-2.dll", CallingConvention = CallingConvention.Cdecl)]
	private static extern int mpv_initialize(IntPtr ctx);
	[DllImport("libmpv-2.dll", CallingConvention = CallingConvention.Cdecl)]
	private static extern int mpv_set_property_string(IntPtr ctx, [MarshalAs(UnmanagedType.LPUTF8Str)] string name, [MarshalAs(UnmanagedType.LPUTF8Str)] string data);
	[DllImport("libmpv-2.dll", CallingConvention = CallingConvention.Cdecl)]
	private static extern IntPtr mpv_get_property_string(IntPtr ctx, [MarshalAs(UnmanagedType.LPUTF8Str)] string name);
	[DllImport("libmpv-2.dll", CallingConvention = CallingConvention.Cdecl)]
	private static extern int mpv_command(IntPtr ctx, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPUTF8Str)] string[] args);
	[DllImport("libmpv-2.dll", CallingConvention = CallingConvention.Cdecl)]
	private static extern IntPtr mpv_wait_event(IntPtr ctx, double timeout);
	[DllImport("libmpv-2.dll", CallingConvention = CallingConvention.Cdecl)]
	private static extern void mpv_free(IntPtr data);
	
	/// <summary>
	/// Handle from mpv_create; every property and command call in the form goes through it.
	/// </summary>
	internal IntPtr mpv_ctx;
	/// <summary>
	/// Number of audio tracks in the loaded file, counted on FILE_LOADED; setPitch uses it to
	/// choose between channel panning and track switching.
	/// </summary>
	internal int trackCount;
	/// <summary>
	/// Index into the label array in showStatus: 1 stereo, 2 karaoke backing, 3 original vocal; 0
	/// shows no label.
	/// </summary>
	internal int ktvmode;
	/// <summary>
	/// True when the current song's channel field is "3" (or its title contains "(MV)"). It lets
	/// setPitch apply the vocal-remover pan after stereo mode is switched off.
	/// </summary>
	internal bool orgStereo;
	internal bool theSingerChannel;
	internal bool pasted;
	/// <summary>
	/// Set while LoadPlaylistCache refills the lists, so SavePlaylistCache does not rewrite the
	/// file being read.
	/// </summary>
	internal bool isRestoringCache;
	/// <summary>
	/// Set by checkList before a song is added; it records whether the queue was empty, and
	/// AutoPlay reads it.
	/// </summary>
	internal bool noMoreSong;
	/// <summary>
	/// Re-entry guard for keyCheck: Application.DoEvents in playNext can dispatch another KeyDown
	/// while the first key is still being handled.
	/// </summary>
	internal bool inKeyProcess;
	internal string songName = "";
	internal string songID = "";
	/// <summary>
	/// Channel field from the display row: "1" or "2" means a single track with the vocal on one
	/// side, and "3" means force stereo.
	/// </summary>
	internal string theKaraokeChannel = "";
	internal string lastMixString = "";
	internal string cacheFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JetKTV2025.que");
	internal markee markee;
	internal logo logo;
	
	public Form1()
	{
		InitializeComponent();
	}
	
	/// <summary>
	/// Order matters: Main.mainForm and the settings must exist before anything reads them. The
	/// database must be open before menuBack queries it, and mpv must exist before setVolume or the
	/// timer touches mpv_ctx.
	/// </summary>
	private void Form1_Load(object sender, EventArgs e)
	{
		Main.mainForm = this;
		Main.readSettings();
		Main.conn = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AUTO.DB"));
		Main.conn.Open();
		mpv_ctx = mpv_create();
		// 只有軟體繪圖 (沒有顯示卡驅動) 時也用 gpu 輸出影片, 不退到 SDL: SDL 會弄壞 WinForms 的 X11 連線
		mpv_set_property_string(mpv_ctx, "gpu-sw", "yes");
		mpv_initialize(mpv_ctx);
		// Nothing is playing yet, so setVolume only updates the label and the ini value here;
		// FILE_LOADED applies the volume to mpv.
		setVolume();
		menuBack();
		markee = new markee();
		markee.Show();
		logo = new logo();
		logo.Show();
		// The restored queue is not started automatically; the status text asks the user to press
		// play.
		LoadPlaylistCache();
		timerMpv.Start();
	}
	
	// 讀取 mpv 的屬性, 沒有時傳回 null
	internal string getProperty(string name)
	{
		// mpv allocates the returned string. It is copied into a managed string and then released
		// with mpv_free.
		IntPtr value = mpv_get_property_string(mpv_ctx, name);
		if (value == IntPtr.Zero)
		{
			return null;
		}
		string result = Marshal.PtrToStringAnsi(value);
		mpv_free(value);
		return result;
	}
	
	/// <summary>
	/// Formats only minutes and seconds, e.g. 125.7 gives "02:05". The hours component is dropped,
	/// so 3725 seconds also prints "02:05".
	/// </summary>
	private static string toMinSec(decimal seconds)
	{
		return TimeSpan.FromSeconds(Convert.ToDouble(seconds)).ToString("mm\\:ss");
	}
	
	private void timerMpv_Tick(object sender, EventArgs e)
	{
		// 處理 mpv 的事件
		IntPtr mpvEvent = mpv_wait_event(mpv_ctx, 0);
		// With a zero timeout, mpv_wait_event returns at once, and event id 0 means the queue is
		// empty. The loop therefore drains every pending event on each tick. The event id is the
		// first 32-bit field of the event struct.
		while (Marshal.ReadInt32(mpvEvent) != 0)
		{
			switch (Marshal.ReadInt32(mpvEvent))
			{
				case 8: // FILE_LOADED
					// setPitch, called below, depends on trackCount, so the audio tracks must be
					// counted before the filters are rebuilt.
					trackCount = 0;
					int tracks = Conversions.ToInteger(getProperty("track-list/count"));
					for (int i = 0; i < tracks; i++)
					{
						if (getProperty("track-list/" + i + "/type") == "audio")
						{
							trackCount += 1;
						}
					}
					// A missing duration is read as 0. The invariant culture matches mpv's decimal
					// point.
					Main.nowDuration = decimal.Parse(getProperty("duration") ?? "0", CultureInfo.InvariantCulture);
					Main.isLoading = false;
					// Pitch, volume and zoom are re-sent for every new file so the settings reset
					// in playNext take effect on it.
					setPitch();
					setVolume();
					setZoomMode(Main.zoomMode);
					break;
				case 7: // END_FILE: 0 EOF, 2 STOP, 4 ERROR
					// Offset 16 is where the event's data pointer sits in libmpv's event struct;
					// the end-file reason is the first int it points to.
					int reason = Marshal.ReadInt32(Marshal.ReadIntPtr(mpvEvent, 16));
					// Reason 2 (stop) is ignored. cutSong already calls doPlay after issuing stop,
					// so the queue does not advance twice.
					if (reason == 0 || reason == 4)
					{
						doPlay();
					}
					break;
			}
			mpvEvent = mpv_wait_event(mpv_ctx, 0);
		}
		// Refreshes the time label on every tick while a song is playing, e.g. "01:05 / 04:12".
		if (Main.isPlaying)
		{
			labTime.Text = toMinSec(GetCurrentTime()) + " / " + toMinSec(Main.nowDuration);
			Main.nowTime = labTime.Text;
		}
	}
	
	/// <summary>
	/// isLoading stays true until the FILE_LOADED event. AutoPlay checks it, so a song added during
	/// loading does not start a second file.
	/// </summary>
	public void PlayFile(string path)
	{
		Main.isPlaying = true;
		Main.isLoading = true;
		Main.isPaused = false;
		mpv_set_property_string(mpv_ctx, "pause", "no");
		// libmpv expects a null-terminated argument array, so the trailing null is required.
		mpv_command(mpv_ctx, new string[] {"loadfile", path, null});
		labStatus.Text = "播放中: " + Main.songTitle;
		setButton();
	}
	
	public void StopPlay()
	{
		mpv_command(mpv_ctx, new string[] {"stop", null});
	}
	
	public void StopRecord()
	{
		// Setting stream-record to an empty string tells mpv to stop writing any recording.
		mpv_set_property_string(mpv_ctx, "stream-record", "");
	}
	
	/// <summary>
	/// Returns 0 when mpv has no position, e.g. before a file has loaded.
	/// </summary>
	public decimal GetCurrentTime()
	{
		string pos = getProperty("time-pos");
		return pos == null ? 0m : decimal.Parse(pos, CultureInfo.InvariantCulture);
	}
	
	
	//播放
	public void playNext()
	{
		string[] db;
		// A queued song always wins; the auto-play query runs only when the queue is empty and
		// Main.autoPlayMode is set.
		if (lstQue.Items.Count > 0)
		{
			// Provisional value; FILE_LOADED replaces it with the real count.
			trackCount = 1;
			db = lstFilename.Items[0].ToString().Split('\t');
			orgStereo = false;
			// The title is built as field 1, a space, field 0, a dash, then field 4. For
			// "周杰倫\t10001\t\t1\t晴天" that gives "10001 周杰倫-晴天".
			Main.songTitle = db[1].Trim() + " " + db[0].Trim() + "-" + db[4].Trim();
			songName = db[4].Trim();
			songID = db[1].Trim();
			// Only drag-dropped and legacy cache rows have an empty ID field, so only those set
			// pasted.
			pasted = Operators.CompareString(songID, "", false) == 0;
			Main.nowPitch = 0;
			Main.zoomMode = Main.zoomModeStd;
			
			// db[3] is the channel field written by addQueByID; drag-dropped rows leave it empty,
			// so setPitch falls through to track selection for them.
			theKaraokeChannel = db[3].Trim();
			if (Strings.InStr(db[4], "(MV)", CompareMethod.Binary) > 0)
			{
				theKaraokeChannel = "3";
			}
			
			//讀取固定歌者模式
			theSingerChannel = chkFixSinger.Checked;
			
			//強行立體聲
			if (Operators.CompareString(theKaraokeChannel, "3", false) == 0)
			{
				Main.StereoMode = true;
				orgStereo = true;
			}
			else
			{
				Main.StereoMode = false;
				// With the fixed-singer box checked, the song starts in original-vocal mode
				// instead of karaoke mode.
				Main.karaokeMode = !theSingerChannel;
				//我要唱模式
			}
			
			// Cleared so that the first setPitch for this song records the filter string it
			// builds.
			lastMixString = "";
			PlayFile(Conversions.ToString(lstQue.Items[0]));
			labNowTitle.Text = Main.songTitle;
			Main.nowTitle = Main.songTitle;
			markee.nowPlayTitle = labStatus.Text;
			// Both lists lose index 0 together. Removing from only one would pair every later path
			// with the wrong title.
			lstQue.Items.RemoveAt(0);
			lstFilename.Items.RemoveAt(0);
			// 注意!  一定要搞清楚兩個LIST的關係.
			showStatus();
			// Lets the labels repaint before the playlist refresh and the cache write.
			Application.DoEvents();
			Main.getPlaylist();
			
			// 保存到快取檔
			SavePlaylistCache();
		}
		else
		{
			// Only the first row returned by Main.autoPlaySQL is used. If no row comes back,
			// playNext returns and nothing plays.
			if (Main.autoPlayMode)
			{
				string songFileName = "";
				string dbFileName = "";
				string dbPath = "";
				string dbsinger = "";
				string dbTitle = "";
				string dbID = "";
				var command = new SqliteCommand(Main.autoPlaySQL, Main.conn);
				using SqliteDataReader sdr = command.ExecuteReader();
				// Returning here leaves the play state as doPlay set it, so the player stays idle.
				if (!sdr.Read())
				{
					sdr.Close();
					return;
				}
				Main.zoomMode = Main.zoomModeStd;
				orgStereo = false;
				Main.nowPitch = 0;
				
				dbsinger = sdr["singerlist"].ToString().Trim();
				dbID = sdr["ID"].ToString().Trim();
				dbTitle = sdr["Title"].ToString().Trim();
				Main.songTitle = "(自播中) " + dbID + " " + dbsinger + "-" + dbTitle;
				theKaraokeChannel = sdr["Channel"].ToString().Trim();
				if (Strings.InStr(dbTitle, "(MV)", CompareMethod.Binary) > 0)
				{
					theKaraokeChannel = "3";
				}
				if (Operators.CompareString(theKaraokeChannel, "3", false) == 0)
				{
					Main.StereoMode = true;
					orgStereo = true;
				}
				else
				{
					Main.StereoMode = false;
					Main.karaokeMode = false;
				}
				
				lastMixString = "";
				dbPath = sdr["Path"].ToString().Trim();
				// Directory and file name are joined by hand, so a trailing backslash is added
				// when the Path field lacks one.
				if (Operators.CompareString(Strings.Right(dbPath, 1), "\\", false) != 0)
				{
					dbPath = dbPath + "\\";
				}
				dbFileName = sdr["FileName"].ToString().Trim();
				songFileName = dbPath + dbFileName;
				if (!File.Exists(songFileName))
				{
					//AUTO.DB Song Path may error
					//try client song path
					songFileName = Main.songFixPath + Strings.Right(dbPath, dbPath.Length - 1) + dbFileName;
					if (!File.Exists(songFileName))
					{
						labStatus.Text = "歌曲檔案不存在!";
						sdr.Close();
						return;
					}
				}
				sdr.Close();
				if (!string.IsNullOrEmpty(Main.songTitle))
				{
					PlayFile(songFileName);
				}
				labNowTitle.Text = Main.songTitle;
				Main.nowTitle = Main.songTitle;
				markee.nowPlayTitle = labStatus.Text;
				showStatus();
				Application.DoEvents();
			}
		}
	}
	
	//暫停 開始
	public void doPause()
	{
		// When idle, play/pause starts the queue if it has songs. With an empty queue it does
		// nothing.
		if (!Main.isPlaying)
		{
			if (lstQue.Items.Count > 0)
			{
				playNext();
				return;
			}
		}
		else
		{
			// The flag is flipped before mpv is called. If the call fails, it is flipped back, so
			// isPaused and the button label still match the player.
			Main.isPaused = !Main.isPaused;
			
			string pauseValue = Main.isPaused ? "yes" : "no";
			int result = mpv_set_property_string(mpv_ctx, "pause", pauseValue);
			
			if (result != 0)
			{
				Main.isPaused = !Main.isPaused;
				MessageBox.Show("Failed To Set pause Property: " + Conversions.ToString(result));
				return;
			}
			// 用全形 ⏯\uFE0E 可強制顯示文字樣式的 emoji
			btnPause.Text = Main.isPaused ? "▶\uFE0E" : "⏸\uFE0E";
		}
	}
	
	private void btnPause_Click(object sender, EventArgs e)
	{
		doPause();
		doLostFocus();
	}
	
	//一首播畢
	public void doPlay()
	{
		// The whole reset is skipped while the Main flag tested here is set, so the queue does not
		// advance in that state.
		if (!Main.youtube)
		{
			labTime.Text = "--:-- / --:--";
			Main.nowTime = labTime.Text;
			markee.nowPlayTitle = "";
			markee.labMarkee.Text = markee.ktvMarkee;
			labNowTitle.Text = "";
			Main.nowTitle = "";
			labStatus.Text = "就緒";
			Main.isPlaying = false;
			Main.isPaused = false;
			Main.isLoading = false;
			setButton();
			Main.firstEnter = false;
			// Play state is cleared before playNext so that PlayFile and setButton start from a
			// clean idle state.
			playNext();
			doLostFocus();
		}
	}
	
	public void cutSong()
	{
		//切歌
		labStatus.Text = "切歌";
		// Recording is stopped before playback so that any active recording ends with the song.
		StopRecord();
		StopPlay();
		doPlay();
	}
	
	// 切歌 停止
	private void btnStop_Click(object sender, EventArgs e)
	{
		//一定要排除優播放
		Main.autoPlayMode = false;
		// Clearing auto-play first means that, once the queue is empty, playNext finds nothing and
		// playback stops for good.
		cutSong();
		doLostFocus();
	}
	
	private void btnCut_Click(object sender, EventArgs e)
	{
		cutSong();
		doLostFocus();
	}
	
	// 保存清單到快取檔
	public void SavePlaylistCache()
	{
		// 如果正在恢復快取，跳過保存操作
		if (isRestoringCache)
			return;
		
		// All exceptions are swallowed, so a failed write leaves the old cache file or none.
		try
		{
			// 檢查是否允許保存清單
			if (Main.savePlaylist && lstQue.Items.Count > 0)
			{
				// 建立字串列表來存儲清單內容
				var cacheLines = new List<string>();
				
				// 保存清單框中的所有歌曲資訊
				for (int i = 0; i <= lstQue.Items.Count - 1; i++)
				{
					string songInfo = lstQue.Items[i].ToString();
					// 對應顯示格式，使用 "|||" 作為分隔符（不常用於歌名）
					string displayInfo = i < lstFilename.Items.Count ? lstFilename.Items[i].ToString() : "";
					// Each line is "path|||display row". If lstFilename is shorter than lstQue,
					// the display part is left empty.
					cacheLines.Add(songInfo + "|||" + displayInfo);
				}
				
				// 寫入快取檔
				File.WriteAllLines(cacheFilePath, cacheLines, System.Text.Encoding.UTF8);
			}
			else
			{
				// 如果不保存，刪除舊的快取檔
				if (File.Exists(cacheFilePath))
				{
					File.Delete(cacheFilePath);
				}
			}
		}
		catch (Exception)
		{
			// 靜默處理保存快取失敗，不影響主程式運作
		}
	}
	
	// 初始化時載入之前保存的清單
	public void LoadPlaylistCache()
	{
		try
		{
			// 檢查是否啟用清單保存功能
			if (!Main.savePlaylist)
			{
				// 如果未啟用保存功能，刪除之前的快取檔
				if (File.Exists(cacheFilePath))
				{
					File.Delete(cacheFilePath);
				}
				return;
			}
			
			if (File.Exists(cacheFilePath))
			{
				isRestoringCache = true; // 設置標誌：開始恢復快取
				// ReadAllLines splits on line breaks; paths and display rows contain tabs but no
				// line breaks, so each song stays on one line.
				string[] cacheLines = File.ReadAllLines(cacheFilePath, System.Text.Encoding.UTF8);
				
				if (cacheLines.Length > 0)
				{
					// 清空現有清單
					lstQue.Items.Clear();
					lstFilename.Items.Clear();
					
					// 載入快取中的歌曲
					foreach (string line in cacheLines)
					{
						if (!string.IsNullOrWhiteSpace(line))
						{
							// Text after a second "|||" is dropped; only parts 0 and 1 are kept.
							string[] parts = line.Split(new string[] { "|||" }, StringSplitOptions.None);
							if (parts.Length >= 2)
							{
								lstQue.Items.Add(parts[0]); // songInfo
								lstFilename.Items.Add(parts[1]); // displayInfo
							}
							else if (parts.Length == 1)
							{
								// 兼容舊格式：只有檔案路徑, 顯示列用拖放檔案的格式 (歌號欄空白, 第 4 欄放路徑)
								lstQue.Items.Add(parts[0]);
								// Builds the same row shape as lstQue_DragDrop, but the path goes
								// in field 4, so the title shows the full path rather than the
								// bare file name.
								lstFilename.Items.Add(string.Format("檔案播放{0}{1}{2}{3}{4}", "\t", "\t", "\t", "\t", parts[0]));
							}
						}
					}
					
					// 重新計算清單狀態
					if (lstQue.Items.Count > 0)
					{
						// Playback is not started here, only enabled; setButton turns on the pause
						// button because lstQue now has items.
						noMoreSong = false; // 明確設置，清單不為空
						setBtnClean(lstFilename.Items.Count > 0);
						Main.getPlaylist();
						setButton(); // 啟用播放按鈕
					// 顯示載入信息及操作提示
					labStatus.Text = string.Format("待播清單已載回 ({0}首)，請按播放鍵開始", lstQue.Items.Count);
					}
				}
			}
		}
		catch (Exception)
		{
			// 靜默處理載入快取失敗，不影響主程式運作
		}
		finally
		{
			// Runs even after an exception, so later saves are not blocked.
			isRestoringCache = false; // 恢復完成
		}
	}
	
	
	public void SeekTo(decimal newTime)
	{
		// 格式化時間字串，確保小數點後位數為3
		string seekValue = newTime.ToString("F3");
		mpv_set_property_string(mpv_ctx, "time-pos", seekValue);
	}
	
	// 音量
	public void setVolume()
	{
		// mpv gets the volume only while a song plays; otherwise FILE_LOADED pushes it on the next
		// load.
		if (Main.isPlaying)
		{
			mpv_set_property_string(mpv_ctx, "volume", Main.nowVolume.ToString());
		}
		if (Main.nowVolume == 0)
		{
			labVolume.Text = "** 🔇**";
			labVolume.ForeColor = Color.Red;
		}
		else
		{
			labVolume.ForeColor = Color.Blue;
			labVolume.Text = "🔊" + Main.nowVolume.ToString("0");
		}
		// The volume is saved to the ini on every change, including clamped presses that leave it
		// the same.
		Main.writeIni("Settings", "Volume", Main.nowVolume.ToString("0"));
	}
	
	public void volUp()
	{
		// Steps of 5 clamped to 0–100: from 97, one press gives 100 and the next stays at 100.
		Main.nowVolume = Math.Min(100, Main.nowVolume + 5);
		setVolume();
	}
	
	public void volDown()
	{
		Main.nowVolume = Math.Max(0, Main.nowVolume - 5);
		setVolume();
	}
	
	// 音調
	public void setPitch()
	{
		// Semitones become a frequency ratio: nowPitch 2 gives 2^(2/12) ≈ 1.122462, written as
		// "rubberband=pitch-scale=1.122462".
		decimal x = Convert.ToDecimal(Math.Pow(2, Main.nowPitch / 12.0));
		// Clearing af first drops the old chain before the new one is built.
		mpv_set_property_string(mpv_ctx, "af", "");
		string stereofilters = "";
		if (!Main.StereoMode)
		{
			// Vocal removal applies only to forced-stereo songs, once karaokeModeToggle has
			// cleared StereoMode: subtracting one channel from the other cancels centre-panned
			// vocals.
			if (chkVocalRemover.Checked & orgStereo)
			{
				if (Main.karaokeMode)
				{
					if (Main.mixMode)
					{
						// The mix ratio is scaled by 1.5 and capped at 1, so less of the other
						// channel is subtracted. For mixRatio 0.4, vr is 0.6 and each side keeps
						// c0 − 0.4·c1.
						decimal vr = Convert.ToDecimal(Math.Min(1.0, Convert.ToDouble(Main.mixRatio) * 1.5));
						stereofilters = string.Format("lavfi=[pan=stereo|c0=c0-{0}*c1|c1=c1-{1}*c0],extrastereo=2.0,", 1 - vr, 1 - vr);
					}
					else
					{
						stereofilters = "lavfi=[pan=stereo|c0=c0-c1|c1=c1-c0],extrastereo=2.5,";
					}
					ktvmode = 2;
				}
				else
				{
					stereofilters = "";
					ktvmode = 3;
				}
			}
			//強行立體聲
			else if (trackCount == 1 & Operators.CompareString(theKaraokeChannel, "1", false) == 0)
			{
				// Channel "1" songs carry the backing track on the left (c0) and the vocal on the
				// right. Karaoke copies c0 to both speakers; original mode copies c1.
				if (Main.karaokeMode)
				{
					ktvmode = 2;
					if (Main.mixMode)
					{
						// Mix mode blends in part of the vocal channel: mixRatio 0.3 gives 0.7·c0
						// + 0.3·c1 on both outputs.
						stereofilters = string.Format("lavfi=[pan=2c|c0={0}*c0+{1}*c1|c1={2}*c0+{3}*c1],extrastereo=1.8,", 1 - Main.mixRatio, Main.mixRatio, 1 - Main.mixRatio, Main.mixRatio);
					}
					else
					{
						stereofilters = "lavfi=[pan=2c|c0=1*c0+0*c1|c1=1*c0+0*c1],extrastereo=1.8,";
					}
				}
				else
				{
					ktvmode = 3;
					stereofilters = "lavfi=[pan=2c|c0=1*c1+0*c0|c1=1*c1+0*c0],extrastereo=1.8,";
				}
			}
			else if (trackCount == 1 & Operators.CompareString(theKaraokeChannel, "2", false) == 0)
			{
				// Channel "2" is the mirror case: the backing track is on c1, so the same formulas
				// run with c0 and c1 swapped.
				if (Main.karaokeMode)
				{
					ktvmode = 2;
					if (Main.mixMode)
					{
						stereofilters = string.Format("lavfi=[pan=2c|c0={0}*c1+{1}*c0|c1={2}*c1+{3}*c0],extrastereo=1.8,", 1 - Main.mixRatio, Main.mixRatio, 1 - Main.mixRatio, Main.mixRatio);
					}
					else
					{
						stereofilters = "lavfi=[pan=2c|c0=1*c1+0*c0|c1=1*c1+0*c0],extrastereo=1.8,";
					}
				}
				else
				{
					ktvmode = 3;
					stereofilters = "lavfi=[pan=2c|c0=1*c0+0*c1|c1=1*c0+0*c1],extrastereo=1.8,";
				}
			}
			else
			{
				if (Main.karaokeMode)
				{
					ktvmode = 2;
					// Multi-track files switch mpv's audio track instead of panning: track 2 is
					// the karaoke track, or track 3 when mix mode is on and there are more than
					// two tracks. Track 1 is the original vocal.
					if (Main.mixMode & trackCount > 2)
					{
						mpv_set_property_string(mpv_ctx, "audio", "3");
					}
					else
					{
						mpv_set_property_string(mpv_ctx, "audio", "2");
					}
					stereofilters = "";
				}
				else
				{
					ktvmode = 3;
					mpv_set_property_string(mpv_ctx, "audio", "1");
					stereofilters = "";
				}
			}
		}
		else //Stereomode
		{
			// Forced stereo on a multi-track file is cancelled: track 1 is selected and the status
			// switches to original vocal.
			if (trackCount > 1)
			{
				Main.karaokeMode = false;
				Main.StereoMode = false;
				mpv_set_property_string(mpv_ctx, "audio", "1");
				stereofilters = "";
				ktvmode = 3;
			}
			else
			{
				ktvmode = 1;
			}
		}
		// The channel filters, if any, come first and the rubberband pitch filter always comes
		// last.
		mpv_set_property_string(mpv_ctx, "af", string.Concat(stereofilters, "rubberband=pitch-scale=" + x.ToString("0.000000")));
		lastMixString = stereofilters;
		showStatus();
	}
	
	public void pitchUp()
	{
		if (Main.isPlaying)
		{
			Main.nowPitch += 1;
			// Pitch is clamped to ±5 semitones and ignored when nothing plays; pitchReset has no
			// such check.
			if (Main.nowPitch > 5)
			{
				Main.nowPitch = 5;
			}
			setPitch();
		}
	}
	
	public void pitchDown()
	{
		if (Main.isPlaying)
		{
			Main.nowPitch -= 1;
			if (Main.nowPitch < -5)
			{
				Main.nowPitch = -5;
			}
			setPitch();
		}
	}
	
	public void pitchReset()
	{
		Main.nowPitch = 0;
		setPitch();
	}
	
	
	private void btnPitchUp_Click(object sender, EventArgs e)
	{
		pitchUp();
		doLostFocus();
	}
	
	private void btnPitch_Click(object sender, EventArgs e)
	{
		pitchReset();
		doLostFocus();
	}
	
	private void btnPitchDown_Click(object sender, EventArgs e)
	{
		pitchDown();
		doLostFocus();
	}
	
	public void karaokeModeToggle()
	{
		//AB右出：只有在沒人聲立體聲的時候,才能切換KTV
		if (Main.isPlaying)
		{
			// From forced stereo, the first press only leaves stereo and keeps karaokeMode as it
			// was; later presses flip karaoke and original.
			if (Main.StereoMode)
			{
				Main.StereoMode = false;
			}
			else
			{
				Main.karaokeMode = !Main.karaokeMode;
			}
			theSingerChannel = false;
			setPitch();
		}
	}
	
	public void setStereoMode()
	{
		//立體聲：
		if (Main.isPlaying)
		{
			Main.StereoMode = true;
			setPitch();
		}
	}
	
	private void btnKaraoke_Click(object sender, EventArgs e)
	{
		karaokeModeToggle();
		doLostFocus();
	}
	
	private void btnStereo_Click(object sender, EventArgs e)
	{
		//立體聲
		setStereoMode();
		doLostFocus();
	}
	
	//比例
	public void setZoomMode(int theMode)
	{
		// Modes 1 (original), 2 (stretch) and 3 (zoom) are cycled by the overload without
		// arguments; any other value also takes the zoom branch.
		switch (theMode)
		{
			
			case 1: // 原比例
				// MPV 放大設為0
				mpv_set_property_string(mpv_ctx, "video-zoom", "0");
				// 水平移動設為0
				mpv_set_property_string(mpv_ctx, "video-pan-x", "0");
				// 垂直移動設為0
				mpv_set_property_string(mpv_ctx, "video-pan-y", "0");
				// 保持高寬比
				mpv_set_property_string(mpv_ctx, "keepaspect", "yes");
				// Video Aspect Ratio Override
				mpv_set_property_string(mpv_ctx, "video-aspect-override", "-1");
				break;
			
			case 2: // 16:9 模式
				// 水平移動設為0
				mpv_set_property_string(mpv_ctx, "video-pan-x", "0");
				// 垂直移動設為0
				mpv_set_property_string(mpv_ctx, "video-pan-y", "0");
				// Turning off keepaspect stretches the video to fill the window.
				mpv_set_property_string(mpv_ctx, "keepaspect", "no");
				mpv_set_property_string(mpv_ctx, "video-aspect-override", "-1");
				break;
			
			default: // 放大比例
				// 設定放大比例
				mpv_set_property_string(mpv_ctx, "video-zoom", Main.zoomRatio);
				// 水平移動設為0
				mpv_set_property_string(mpv_ctx, "video-pan-x", "0");
				// 垂直位置調整
				mpv_set_property_string(mpv_ctx, "video-pan-y", Main.zoomAdjValue);
				// 保持高寬比
				mpv_set_property_string(mpv_ctx, "keepaspect", "yes");
				// Video Aspect Ratio Override
				mpv_set_property_string(mpv_ctx, "video-aspect-override", "-1");
				break;
		}
	}
	
	public void setZoomMode()
	{
		//比例切換
		if (Main.canZoom)
		{
			// Cycles 1 → 2 → 3 → 1 and applies the new mode at once; nothing happens unless
			// Main.canZoom is set.
			Main.zoomMode += 1;
			if (Main.zoomMode == 4)
			{
				Main.zoomMode = 1;
			}
			setZoomMode(Main.zoomMode);
		}
	}
	
	private void btnZoomMode_Click(object sender, EventArgs e)
	{
		setZoomMode();
		doLostFocus();
	}
	
	
	//點歌
	public void addQueByID(string theID)
	{
		var command = new SqliteCommand("SELECT * FROM Songs WHERE ID = @ID", Main.conn);
		command.Parameters.AddWithValue("@ID", theID);
		using SqliteDataReader sdr = command.ExecuteReader();
		if (!sdr.Read())
		{
			labStatus.Text = "查無此歌號: " + theID;
			return;
		}
		// checkList runs before the add, so noMoreSong records whether the queue was empty and
		// AutoPlay starts playback only in that case.
		checkList();
		string dbPath = sdr["Path"].ToString().Trim();
		if (Operators.CompareString(Strings.Right(dbPath, 1), "\\", false) != 0)
		{
			dbPath = dbPath + "\\";
		}
		lstQue.Items.Add(dbPath + sdr["FileName"].ToString().Trim());
		// Field order must match the db indices read in playNext: singer, ID, blank, channel,
		// title.
		lstFilename.Items.Add(string.Join("\t", sdr["singerlist"], sdr["ID"], "", sdr["Channel"], sdr["Title"]));
		sdr.Close();
		Main.getPlaylist();
		AutoPlay();
		SavePlaylistCache();
	}
	
	//選單: 歌手
	public void menuBack()
	{
		// Resets the menu to the top level, one row per distinct singer.
		lstMenu.Items.Clear();
		var command = new SqliteCommand("SELECT DISTINCT singerlist FROM Songs ORDER BY singerlist", Main.conn);
		using SqliteDataReader sdr = command.ExecuteReader();
		while (sdr.Read())
		{
			lstMenu.Items.Add(sdr["singerlist"].ToString().Trim());
		}
	}
	
	//選單: 歌手的歌曲, 或點選歌曲
	public void menuSelect()
	{
		// 歌曲列是 "ID\t歌名", 歌手列沒有 tab (歌手名也可能是數字)
		string[] theItem = lstMenu.SelectedItem.ToString().Split('\t');
		// A tab marks a song row, so selecting it queues that ID; otherwise the row is a singer
		// and the menu switches to that singer's songs.
		if (theItem.Length > 1)
		{
			addQueByID(theItem[0]);
			return;
		}
		lstMenu.Items.Clear();
		var command = new SqliteCommand("SELECT ID, Title FROM Songs WHERE singerlist = @singer ORDER BY ID", Main.conn);
		command.Parameters.AddWithValue("@singer", theItem[0]);
		using SqliteDataReader sdr = command.ExecuteReader();
		while (sdr.Read())
		{
			lstMenu.Items.Add(sdr["ID"].ToString().Trim() + "\t" + sdr["Title"].ToString().Trim());
		}
		// The first song is preselected so that Enter queues it directly.
		lstMenu.SelectedIndex = lstMenu.Items.Count > 0 ? 0 : -1;
	}
	
	private void lstQue_DragEnter(object sender, DragEventArgs e)
	{
		if (e.Data.GetDataPresent(DataFormats.FileDrop))
		{
			e.Effect = DragDropEffects.Copy;
		}
		else
		{
			e.Effect = DragDropEffects.None;
		}
	}
	
	public void checkList()
	{
		noMoreSong = lstQue.Items.Count == 0;
	}
	
	public void AutoPlay()
	{
		setBtnClean(lstFilename.Items.Count > 0);
		// Starts playback only when the queue was empty before the add and mpv is neither playing
		// nor loading a file.
		if (noMoreSong & !Main.isPlaying & !Main.isLoading)
		{
			playNext();
		}
	}
	
	private void lstQue_DragDrop(object sender, DragEventArgs e)
	{
		string theFileName = "";
		var FileList = (string[])e.Data.GetData(DataFormats.FileDrop);
		// noMoreSong is set before the files are appended, as in addQueByID.
		checkList();
		foreach (string file in FileList)
		{
			lstQue.Items.Add(file);
			theFileName = Path.GetFileName(file);
			// InStrRev is 1-based and finds the last dot: "a.b.mp4" gives 4, so Substring keeps
			// "a.b".
			if (Strings.InStrRev(theFileName, ".", -1, CompareMethod.Binary) > 0)
			{
				theFileName = theFileName.Substring(0, Strings.InStrRev(theFileName, ".", -1, CompareMethod.Binary) - 1);
			}
			theFileName = string.Format("檔案播放{0}{1}{2}{3}{4}", "\t", "\t", "\t", "\t", theFileName);
			lstFilename.Items.Add(theFileName);
			lstFilename.TopIndex = lstFilename.Items.Count - 1;
		}
		// A dropped file stops an auto-played song. The stop ends it with reason stop, which the
		// timer ignores; AutoPlay can then start the dropped file, but only if the queue was empty
		// before the drop.
		if (Main.isPlaying & Main.autoPlayMode)
		{
			Main.autoPlayMode = false;
			StopPlay();
			Main.isPlaying = false;
		}
		Main.getPlaylist();
		AutoPlay();
		// 保存清單到快取
		SavePlaylistCache();
	}
	
	public void keyCheck(Keys keyCode)
	{
		if (!inKeyProcess)
		{
			inKeyProcess = true;
			try
			{
				switch (keyCode)
				{
				
					// #KEY_INPUT
					case Keys.NumPad0:
					case Keys.NumPad1:
					case Keys.NumPad2:
					case Keys.NumPad3:
					case Keys.NumPad4:
					case Keys.NumPad5:
					case Keys.NumPad6:
					case Keys.NumPad7:
					case Keys.NumPad8:
					case Keys.NumPad9:
						// The offset from NumPad0 gives the digit. Song IDs are capped at five
						// digits, and typing clears the menu selection so that Enter uses the
						// typed ID.
						int theInt = keyCode - Keys.NumPad0;
						if (labSongID.Text.Length < 5)
						{
							labSongID.Text = labSongID.Text + Conversions.ToString(theInt);
							lstMenu.SelectedIndex = -1;
						}
						break;
				
					case Keys.D0:
					case Keys.D1:
					case Keys.D2:
					case Keys.D3:
					case Keys.D4:
					case Keys.D5:
					case Keys.D6:
					case Keys.D7:
					case Keys.D8:
					case Keys.D9:
						theInt = keyCode - Keys.D0;
						if (labSongID.Text.Length < 5)
						{
							labSongID.Text = labSongID.Text + Conversions.ToString(theInt);
							lstMenu.SelectedIndex = -1;
						}
						break;
				
					// #KEY_UP
					case Keys.Up:
						if (lstMenu.SelectedIndex < 0)
						{
							lstMenu.SelectedIndex = 0;
						}
						else
						{
							if (lstMenu.SelectedIndex > 0)
							{
								lstMenu.SelectedIndex--;
							}
						}
						break;
				
					// #KEY_DOWN
					case Keys.Down:
						if (lstMenu.SelectedIndex < 0)
						{
							lstMenu.SelectedIndex = 0;
						}
						else
						{
							// Down stops before a blank row as well as at the end of the list.
							if (lstMenu.SelectedIndex < lstMenu.Items.Count - 1 && Operators.CompareString(lstMenu.Items[lstMenu.SelectedIndex + 1].ToString().Trim(), "", false) != 0)
							{
								lstMenu.SelectedIndex++;
							}
						}
						break;
				
					// #KEY_PAGEDOWN
					case Keys.PageDown:
						if (lstMenu.SelectedIndex < 0)
						{
							lstMenu.SelectedIndex = 0;
						}
						else
						{
							// Pages move by 10 rows and clamp to the ends: at index 5 of 12 rows,
							// PageDown goes to 11.
							int targetIndex = lstMenu.SelectedIndex + 10;
							if (targetIndex >= lstMenu.Items.Count)
							{
								targetIndex = lstMenu.Items.Count - 1;
							}
							lstMenu.SelectedIndex = targetIndex;
						}
						break;
				
					// #KEY_PAGEUP
					case Keys.PageUp:
						if (lstMenu.SelectedIndex < 0)
						{
							lstMenu.SelectedIndex = 0;
						}
						else
						{
							int targetIndex = lstMenu.SelectedIndex - 10;
							if (targetIndex < 0)
							{
								targetIndex = 0;
							}
							lstMenu.SelectedIndex = targetIndex;
						}
						break;
				
					// #KEY_DELETE
					case Keys.BrowserBack:
					case Keys.Delete:
						menuBack();
						break;
				
					// #KEY_BACK
					case Keys.Back:
						int theLen = Strings.Len(labSongID.Text);
						if (theLen > 0)
						{
							labSongID.Text = Strings.Left(labSongID.Text, theLen - 1);
						}
						break;
				
					// #KEY_ENTER
					case Keys.Enter:
						// 針對顯示値，同時處理數字ID與中文歌手
					
						if (lstMenu.SelectedIndex < 0)
						{
							// Without a menu selection, Enter queues only a full five-digit ID;
							// the typed digits are cleared either way.
							if (labSongID.Text.Length == 5)
							{
								string theStrID = labSongID.Text.Trim();
								addQueByID(theStrID);
							}
							labSongID.Text = "";
						}
						else
						{
							menuSelect();
						}
						break;
				
					// #KEY_PITCH_UP
					case Keys.MediaNextTrack:
						pitchUp();
						break;
				
					// #KEY_PITCH_DOWN
					case Keys.MediaPreviousTrack:
						pitchDown();
						break;
				
					// #KEY_VOLUME_UP
					case Keys.Add:
					case Keys.VolumeUp:
						volUp();
						break;
				
					// #KEY_VOLUME_DOWN
					case Keys.Subtract:
					case Keys.VolumeDown:
						volDown();
						break;
				
					// #KEY_FAST_REWIND
					case Keys.Left:
					case Keys.Oemcomma:
						setFR();
						break;
				
					// #KEY_FAST_FORWARD
					case Keys.Right:
					case Keys.OemPeriod:
						setFF();
						break;
				
					// #KEY_FUNCTION
					case Keys.X:
					case Keys.MediaPlayPause:
						cutSong();
						break;
				
					// #KEY_PAUSE
					case Keys.Space:
						doPause();
						break;
				
					// #KEY_KTV
					case Keys.Home:
					case Keys.BrowserHome:
						karaokeModeToggle();
						break;
				
					// #KEY_STEREO
					case Keys.End:
					case Keys.Apps:
						setStereoMode();
						break;
				
					// #KEY_ZOOM
					case Keys.VolumeMute:
						setZoomMode();
						break;
				
					// #KEY_TITLE
					case Keys.F8:
						markee.Visible = !markee.Visible;
						logo.Visible = !logo.Visible;
						// 疊加視窗顯示後, 按鍵要回到主視窗
						Focus();
						break;
				}
			}
			finally
			{
				// 處理中出錯也要放開, 不然之後的按鍵都會被丟掉
				inKeyProcess = false;
			}
		}
	}
	
	private void Form1_KeyDown(object sender, KeyEventArgs e)
	{
		// While Main.remoter is set, keys are neither handled nor suppressed here.
		if (!Main.remoter)
		{
			keyCheck(e.KeyCode);
			e.Handled = true;
			e.SuppressKeyPress = true;
		}
	}
	
	//搜尋
	public void setFR()
	{
		// Seeks back 5 seconds, clamped at 0: from 3.2 it goes to 0.
		Main.nowPos = GetCurrentTime();
		SeekTo(Math.Max(0m, Main.nowPos - 5m));
	}
	
	public void setFF()
	{
		Main.nowPos = GetCurrentTime();
		// Seeks forward 5 seconds, clamped at the duration: at 178 of 180 it goes to 180.
		SeekTo(Math.Min(Main.nowDuration, Main.nowPos + 5m));
	}
	
	public void showStatus()
	{
		// For example, ktvmode 2 with pitch −1 shows "伴唱  音調 -1".
		labStatus.Text = new string[] {"", "立體聲", "伴唱", "原唱"}[ktvmode] + "  音調 " + Conversions.ToString(Main.nowPitch);
	}
	
	public void setButton()
	{
		btnPause.Text = Main.isPaused ? "▶\uFE0E" : "⏸\uFE0E";
		// Play/pause is usable while playing or when songs are queued; the pitch buttons only
		// while playing.
		btnPause.Enabled = Main.isPlaying || lstQue.Items.Count > 0;
		setBtnPitch(Main.isPlaying);
	}
	
	// 移走按鈕的焦點, 讓按鍵回到 Form1_KeyDown
	public void doLostFocus()
	{
		ActiveControl = null;
	}
	
	//按鈕
	public void setBtnPitch(bool enabled)
	{
		btnPitch.Enabled = enabled;
		btnPitchUp.Enabled = enabled;
		btnPitchDown.Enabled = enabled;
		if (enabled)
		{
			btnPitch.BackColor = Color.PaleGoldenrod;
			btnPitchUp.BackColor = Color.PaleGoldenrod;
			btnPitchDown.BackColor = Color.PaleGoldenrod;
		}
		else
		{
			btnPitch.BackColor = Color.DarkGray;
			btnPitchDown.BackColor = Color.DarkGray;
			btnPitchUp.BackColor = Color.DarkGray;
		}
	}
	
	public void setBtnClean(bool enabled)
	{
		// The clean and shuffle buttons are switched on and off together.
		btnClean.Enabled = enabled;
		btnShuffle.Enabled = enabled;
		if (enabled)
		{
			btnClean.BackColor = Color.Red;
			btnShuffle.BackColor = Color.OliveDrab;
		}
		else
		{
			btnClean.BackColor = Color.DarkGray;
			btnShuffle.BackColor = Color.DarkGray;
		}
	}
	
	public void setBtnDelete(bool enabled)
	{
		btnDelete.Enabled = enabled;
		if (enabled)
		{
			btnDelete.BackColor = Color.Firebrick;
		}
		else
		{
			btnDelete.BackColor = Color.DarkGray;
		}
	}
	
	public void setBtnInsert(bool enabled)
	{
		btnInsert.Enabled = enabled;
		if (enabled)
		{
			btnInsert.BackColor = Color.DodgerBlue;
		}
		else
		{
			btnInsert.BackColor = Color.DarkGray;
		}
	}
	
	public void setBtnPaste(bool enabled)
	{
		btnPaste.Enabled = enabled;
		if (enabled)
		{
			btnPaste.BackColor = Color.Purple;
		}
		else
		{
			btnPaste.BackColor = Color.DarkGray;
		}
	}
}
