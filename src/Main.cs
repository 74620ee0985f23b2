/*
 * Holds the program's shared playback state and settings as static fields, and reads and writes a
 * line-based ini file next to the executable. readSettings fetches each Settings key through
 * readIni and turns a numeric flag into true only when its value is 1. writeIni replaces or adds a
 * single key and keeps every other line. getPlaylist builds the playList text that markee appends
 * to its scrolling line, so mainForm must be set before it is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace JetKTV2025;

// 全域狀態與設定
public static class Main
{
	public static Form1 mainForm;
	public static SqliteConnection conn;
	public static string autoPlaySQL = "SELECT * FROM Songs ORDER BY RANDOM() LIMIT 1";
	
	public static bool isPlaying, isPaused, isLoading, StereoMode, karaokeMode, autoPlayMode;
	public static bool savePlaylist, mixMode, canZoom, remoter, youtube, firstEnter;
	public static decimal nowPos, nowDuration, mixRatio;
	public static int nowPitch, nowVolume, zoomMode, zoomModeStd;
	public static string zoomRatio, zoomAdjValue, songFixPath;
	public static string songTitle = "", nowTitle = "", nowTime = "", playList = "";
	
	public static string iniFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JetKTV2025.ini");
	
	// 讀取設定檔
	public static void readSettings()
	{
		// Conversion.Val reads the leading number and gives 0 for an empty value, so a missing key
		// gives volume 0 and flags false.
		nowVolume = Conversions.ToInteger(Conversion.Val(readIni("Settings", "Volume")));
		savePlaylist = Conversion.Val(readIni("Settings", "SavePlaylist")) == 1;
		autoPlayMode = Conversion.Val(readIni("Settings", "AutoPlay")) == 1;
		mixMode = Conversion.Val(readIni("Settings", "MixMode")) == 1;
		mixRatio = Convert.ToDecimal(Conversion.Val(readIni("Settings", "MixRatio")));
		canZoom = Conversion.Val(readIni("Settings", "CanZoom")) == 1;
		zoomModeStd = Conversions.ToInteger(Conversion.Val(readIni("Settings", "ZoomMode")));
		zoomMode = zoomModeStd;
		zoomRatio = readIni("Settings", "ZoomRatio");
		zoomAdjValue = readIni("Settings", "ZoomAdj");
		songFixPath = readIni("Settings", "SongFixPath");
	}
	
	/// <summary>
	/// Reads the whole file on each call and returns the trimmed text after the first "key=" in the
	/// named section, e.g. " Volume= 50 " gives "50". Returns "" if nothing matches, and
	/// File.ReadAllLines throws if the file is missing.
	/// </summary>
	public static string readIni(string section, string key)
	{
		string nowSection = "";
		foreach (string line in File.ReadAllLines(iniFile))
		{
			string theLine = line.Trim();
			if (theLine.StartsWith("["))
			{
				nowSection = theLine;
			}
			else if (nowSection == "[" + section + "]" && theLine.StartsWith(key + "="))
			{
				return theLine.Substring(key.Length + 1).Trim();
			}
		}
		return "";
	}
	
	// 寫回一個設定, 其他內容保持不變
	public static void writeIni(string section, string key, string value)
	{
		var lines = new List<string>(File.Exists(iniFile) ? File.ReadAllLines(iniFile) : new string[0]);
		// A missing section header is appended at the end, so the key becomes its first entry.
		int i = lines.FindIndex(line => line.Trim() == "[" + section + "]");
		if (i < 0)
		{
			lines.Add("[" + section + "]");
			i = lines.Count - 1;
		}
		// Scans from the line after the header to the next header. A matching line is removed and
		// i stays there, so the new line takes its place. Otherwise i ends at the section's end.
		// Example: "[Settings]" at 0 and "Volume=50" at 1 gives "Volume=95" at 1.
		for (i++; i < lines.Count && !lines[i].Trim().StartsWith("["); i++)
		{
			if (lines[i].Trim().StartsWith(key + "="))
			{
				lines.RemoveAt(i);
				break;
			}
		}
		lines.Insert(i, key + "=" + value);
		File.WriteAllLines(iniFile, lines);
	}
	
	// 待播清單, 給跑馬燈顯示
	public static void getPlaylist()
	{
		playList = "";
		foreach (object item in mainForm.lstFilename.Items)
		{
			// Each item needs at least five tab fields: "歌手乙\t20001\t\t3\t立體聲歌" adds "   20001
			// 歌手乙-立體聲歌".
			string[] db = item.ToString().Split('\t');
			playList = playList + "   " + db[1].Trim() + " " + db[0].Trim() + "-" + db[4].Trim();
		}
	}
}
