/*
 * End-to-end xUnit tests that drive Form1 the way a user does. start writes a fresh ini and shows
 * the form, then keys passes key codes to keyCheck. Results are read from labels, Main's statics
 * and player properties through getProperty. The static constructor makes one 6-second stereo clip
 * with ffmpeg and an AUTO.DB with three songs that all point to it. waitFor runs the message loop
 * until a condition holds. Tests share one non-parallel collection because they change Main's
 * statics and the same files.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JetKTV2025;
using Microsoft.Data.Sqlite;
using Xunit;

namespace JetKTV2025.Tests;

[CollectionDefinition("KTV", DisableParallelization = true)]
public class KtvCollection { }

// 每個測試像使用者一樣啟動 Form1 (Load 接上 Main, AUTO.DB, ini, mpv 與疊加視窗), 再按鍵操作
[Collection("KTV")]
public class Form1Tests : IDisposable
{
	/// <summary>
	/// Trimming then adding "/" leaves exactly one trailing slash, so dir + "AUTO.DB" forms a valid
	/// path.
	/// </summary>
	static readonly string dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
	// playNext 與 addQueByID 在 Path 後加 "\": Linux 上這是檔名的一部分
	static readonly string song = dir + "songs\\a.mp4";
	Form1 form;

	static Form1Tests()
	{
		// 6 秒的立體聲影片
		Process.Start("ffmpeg", "-loglevel error -y -f lavfi -i testsrc=size=160x120:rate=25:duration=6 -f lavfi -i sine=duration=6 -ac 2 -shortest \"" + song + "\"").WaitForExit();
		// clip.mp4 is the copy that tests drop or write into the cache, kept apart from the
		// catalogue's song file.
		File.Copy(song, dir + "clip.mp4", true);
		// Deleting first means each run has only the AUTO.sql schema plus these three rows.
		File.Delete(dir + "AUTO.DB");
		using var conn = new SqliteConnection("Data Source=" + dir + "AUTO.DB");
		conn.Open();
		var command = new SqliteCommand(File.ReadAllText(dir + "AUTO.sql") + "INSERT INTO Songs VALUES ('10001','歌手甲','左聲道歌','1',@p,'a.mp4'), ('10002','歌手甲','右聲道歌','2',@p,'a.mp4'), ('20001','歌手乙','立體聲歌','3',@p,'a.mp4');", conn);
		command.Parameters.AddWithValue("@p", dir + "songs");
		command.ExecuteNonQuery();
	}

	Form1 start(string settings = "")
	{
		// settings goes first so its keys come before the defaults, and readIni returns the first
		// match: start("Volume=95\n") reads 95, not 50.
		File.WriteAllText(Main.iniFile, "[Settings]\n" + settings + "Volume=50\nSavePlaylist=0\nAutoPlay=0\nMixMode=0\nMixRatio=0.2\nCanZoom=1\nZoomMode=1\nZoomRatio=0.2\nZoomAdj=0\nSongFixPath=\n");
		form = new Form1();
		form.Show();
		return form;
	}

	void keys(params Keys[] theKeys)
	{
		foreach (Keys key in theKeys)
		{
			// Calls keyCheck directly, without going through the KeyDown event.
			form.keyCheck(key);
		}
	}

	void type(string text)
	{
		foreach (char c in text)
		{
			// Keys.D0 plus the digit turns '7' into Keys.D7, so only digit strings are valid.
			// Enter then submits the number.
			keys(Keys.D0 + (c - '0'));
		}
		keys(Keys.Enter);
	}

	static void waitFor(Func<bool> done)
	{
		var clock = Stopwatch.StartNew();
		while (!done())
		{
			Assert.True(clock.ElapsedMilliseconds < 15000, "timed out");
			// DoEvents lets the form's timers and queued messages run while this thread polls.
			Application.DoEvents();
			Thread.Sleep(20);
		}
	}

	// 等歌曲載入 (FILE_LOADED 套用聲道與音調)
	void playing(string title)
	{
		waitFor(() => form.labNowTitle.Text == title && !Main.isLoading);
	}

	/// <summary>
	/// InvariantCulture makes "0.2" parse the same in any locale.
	/// </summary>
	decimal mpv(string name) => decimal.Parse(form.getProperty(name), CultureInfo.InvariantCulture);

	public void Dispose()
	{
		// 停止播放, 讓 Main 的狀態回到就緒
		Main.autoPlayMode = false;
		form.lstQue.Items.Clear();
		form.lstFilename.Items.Clear();
		form.cutSong();
		form.markee.Close();
		form.logo.Close();
		form.Close();
	}

	[Fact]
	public void SongNumberQueuesAndPlaysTheSong()
	{
		start();
		// Back drops the last digit, so "12" becomes "1".
		keys(Keys.D1, Keys.D2, Keys.Back);
		Assert.Equal("1", form.labSongID.Text);
		keys(Keys.Enter);
		Assert.Equal("", form.labSongID.Text);
		// An unknown number is only reported in labStatus and starts nothing.
		type("99999");
		Assert.Contains("99999", form.labStatus.Text);
		Assert.False(Main.isPlaying);
		type("10001");
		playing("10001 歌手甲-左聲道歌");
		Assert.Equal(song, form.getProperty("path"));
	}

	[Fact]
	public void MenuListsSingerSongsAndQueuesOne()
	{
		start();
		Assert.Equal(new object[] {"歌手乙", "歌手甲"}, form.lstMenu.Items.Cast<object>().ToArray());
		// The menu opens with singers, 歌手乙 before 歌手甲. Two Downs and Enter then list 歌手甲's two
		// songs as number, tab, title.
		keys(Keys.Down, Keys.Down, Keys.Enter);
		Assert.Equal("10001\t左聲道歌", form.lstMenu.Items[0]);
		Assert.Equal(2, form.lstMenu.Items.Count);
		keys(Keys.Down, Keys.Enter);
		playing("10002 歌手甲-右聲道歌");
		keys(Keys.Delete);
		Assert.Equal(2, form.lstMenu.Items.Count);
		Assert.Equal("歌手乙", form.lstMenu.Items[0]);
	}

	[Fact]
	public void DroppedFilesQueueAndPlay()
	{
		start();
		var drop = new DataObject(DataFormats.FileDrop, new string[] {dir + "clip.mp4", dir + "clip.mp4"});
		// The handler is private, so it is invoked by reflection with one file dropped twice.
		typeof(Form1).GetMethod("lstQue_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] {form.lstQue, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)});
		playing(" 檔案播放-clip");
		Assert.True(form.pasted);
		// A dropped file becomes a five-field item, with 檔案播放 first and the name without extension
		// last.
		Assert.Equal("檔案播放\t\t\t\tclip", form.lstFilename.Items[0]);
		Assert.Equal(dir + "clip.mp4", form.lstQue.Items[0]);
	}

	[Fact]
	public void SongEndPlaysNextThenAutoPlays()
	{
		start("AutoPlay=1\n");
		type("10001");
		type("20001");
		Assert.Contains("10001 歌手甲-左聲道歌", form.markee.nowPlayTitle);
		// While 10001 plays, only 20001 is waiting, giving one entry in getPlaylist's format.
		Assert.Equal("   20001 歌手乙-立體聲歌", Main.playList);
		playing("20001 歌手乙-立體聲歌");
		// With AutoPlay=1 and nothing left in the queue, a random song starts with the (自播中)
		// prefix.
		waitFor(() => form.labNowTitle.Text.StartsWith("(自播中) "));
		Assert.True(Main.isPlaying);
	}

	[Fact]
	public void PauseCutAndStop()
	{
		start("AutoPlay=1\n");
		type("10001");
		type("20001");
		playing("10001 歌手甲-左聲道歌");
		keys(Keys.Space);
		Assert.Equal("yes", form.getProperty("pause"));
		keys(Keys.Space);
		Assert.Equal("no", form.getProperty("pause"));
		keys(Keys.X);
		playing("20001 歌手乙-立體聲歌");
		form.btnStop.PerformClick();
		Assert.False(Main.autoPlayMode);
		Assert.False(Main.isPlaying);
		Assert.Equal("", form.labNowTitle.Text);
	}

	[Fact]
	public void VolumeKeysStayWithinRangeAndSaveToIni()
	{
		start("Volume=95\n");
		type("10001");
		playing("10001 歌手甲-左聲道歌");
		// From 95, two Adds stop at 100 and one Subtract gives 95, which is also saved to the ini.
		keys(Keys.Add, Keys.Add);
		Assert.Equal(100m, mpv("volume"));
		keys(Keys.Subtract);
		Assert.Equal(95m, mpv("volume"));
		Assert.Equal("95", Main.readIni("Settings", "Volume"));
	}

	[Fact]
	public void PitchKeysClampAndReset()
	{
		start();
		type("10001");
		playing("10001 歌手甲-左聲道歌");
		// The expected scales are 2^(5/12) ≈ 1.334840 and 2^(-5/12) ≈ 0.749154. Six steps up and
		// eleven down therefore show pitch held within ±5 semitones.
		keys(Keys.MediaNextTrack, Keys.MediaNextTrack, Keys.MediaNextTrack, Keys.MediaNextTrack, Keys.MediaNextTrack, Keys.MediaNextTrack);
		Assert.EndsWith("pitch-scale=%8%1.334840", form.getProperty("af"));
		for (int i = 0; i < 11; i++)
		{
			keys(Keys.MediaPreviousTrack);
		}
		Assert.EndsWith("pitch-scale=%8%0.749154", form.getProperty("af"));
		form.btnPitch.PerformClick();
		Assert.EndsWith("pitch-scale=%8%1.000000", form.getProperty("af"));
	}

	[Fact]
	public void VoiceModesFollowTheSongChannel()
	{
		start();
		type("10001");
		playing("10001 歌手甲-左聲道歌");
		// The left-channel song loads in mode 2. Home moves it to mode 3, whose filter swaps the
		// channels.
		Assert.Equal(2, form.ktvmode);
		Assert.Contains("c0=1*c0+0*c1", form.getProperty("af"));
		keys(Keys.Home);
		Assert.Equal(3, form.ktvmode);
		Assert.Contains("c0=1*c1+0*c0", form.getProperty("af"));
		// With chkFixSinger on, mode 3 carries over to the right-channel song.
		form.chkFixSinger.Checked = true;
		type("10002");
		keys(Keys.X);
		playing("10002 歌手甲-右聲道歌");
		Assert.Equal(3, form.ktvmode);
		Assert.Contains("c0=1*c0+0*c1", form.getProperty("af"));
		// With the vocal remover on, the stereo song starts in mode 1. Home steps it to 3 and then
		// to 2, which subtracts the channels, and End returns it to 1.
		form.chkVocalRemover.Checked = true;
		type("20001");
		keys(Keys.X);
		playing("20001 歌手乙-立體聲歌");
		Assert.Equal(1, form.ktvmode);
		keys(Keys.Home);
		Assert.Equal(3, form.ktvmode);
		keys(Keys.Home);
		Assert.Equal(2, form.ktvmode);
		Assert.Contains("c0=c0-c1", form.getProperty("af"));
		keys(Keys.End);
		Assert.Equal(1, form.ktvmode);
	}

	[Fact]
	public void VolumeMuteCyclesZoom()
	{
		start();
		type("10001");
		playing("10001 歌手甲-左聲道歌");
		// VolumeMute cycles zoomMode 1→2→3→1. Mode 3 applies ZoomRatio 0.2 and mode 1 resets
		// video-zoom to 0.
		keys(Keys.VolumeMute);
		Assert.Equal(2, Main.zoomMode);
		keys(Keys.VolumeMute);
		Assert.Equal(3, Main.zoomMode);
		Assert.Equal(0.2m, mpv("video-zoom"));
		keys(Keys.VolumeMute);
		Assert.Equal(1, Main.zoomMode);
		Assert.Equal(0m, mpv("video-zoom"));
	}

	[Fact]
	public void SeekKeysMoveFiveSecondsNotBelowZero()
	{
		start();
		type("10001");
		playing("10001 歌手甲-左聲道歌");
		// Pausing first holds the position, so Right lands near 5 s. The second Left shows that
		// seeking stops at 0.
		keys(Keys.Space, Keys.Right);
		waitFor(() => form.GetCurrentTime() >= 4.9m);
		keys(Keys.Left);
		waitFor(() => form.GetCurrentTime() < 1m);
		keys(Keys.Left);
		waitFor(() => form.GetCurrentTime() == 0m);
	}

	[Fact]
	public void SavedPlaylistComesBack()
	{
		start("SavePlaylist=1\n");
		type("10001");
		type("10002");
		type("20001");
		Dispose();
		start("SavePlaylist=1\n");
		// Only the two waiting songs return, not the one that was playing. lstQue holds the song
		// path.
		Assert.Equal(new object[] {"歌手甲\t10002\t\t2\t右聲道歌", "歌手乙\t20001\t\t3\t立體聲歌"}, form.lstFilename.Items.Cast<object>().ToArray());
		Assert.Equal(dir + "songs\\a.mp4", form.lstQue.Items[0]);
		Dispose();
		start();
		// With SavePlaylist off, the queue starts empty and the cache file is removed.
		Assert.Empty(form.lstQue.Items);
		Assert.False(File.Exists(form.cacheFilePath));
		// 舊格式的快取只有檔案路徑, 當拖放的檔案播放
		Dispose();
		// A cache line holding only a path is queued as a dropped file, and its title shows the
		// full path.
		File.WriteAllText(form.cacheFilePath, dir + "clip.mp4\n");
		start("SavePlaylist=1\n");
		keys(Keys.Space);
		playing(" 檔案播放-" + dir + "clip.mp4");
	}

	[Fact]
	public void F8TogglesOverlays()
	{
		start();
		keys(Keys.F8);
		Assert.False(form.markee.Visible);
		Assert.False(form.logo.Visible);
		keys(Keys.F8);
		Assert.True(form.markee.Visible);
		Assert.True(form.logo.Visible);
	}
}
