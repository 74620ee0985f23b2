/*
 * Shows a borderless, topmost 48-pixel strip along the bottom of the primary screen's working
 * area, with a label that scrolls to the left. A 30 ms timer moves it 3 pixels each tick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JetKTV2025;

// 跑馬燈: 螢幕下方, 由右向左捲動正在播放的歌曲與待播清單
public class markee : Form
{
	internal Label labMarkee;
	internal Timer timerMarkee;
	public string nowPlayTitle = "";
	public string ktvMarkee = "歡迎光臨 JetKTV2025 卡拉OK";
	
	public markee()
	{
		FormBorderStyle = FormBorderStyle.None;
		TopMost = true;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.Manual;
		BackColor = Color.Black;
		Rectangle area = Screen.PrimaryScreen.WorkingArea;
		Bounds = new Rectangle(area.Left, area.Bottom - 48, area.Width, 48);
		labMarkee = new Label();
		labMarkee.AutoSize = true;
		labMarkee.Font = new Font(Font.FontFamily, 20F);
		labMarkee.ForeColor = Color.Yellow;
		labMarkee.Text = ktvMarkee;
		// Starting at Left = Width puts the text just past the right edge, so it scrolls in.
		labMarkee.Left = Width;
		Controls.Add(labMarkee);
		timerMarkee = new Timer();
		timerMarkee.Interval = 30;
		timerMarkee.Tick += timerMarkee_Tick;
		timerMarkee.Start();
	}
	
	private void timerMarkee_Tick(object sender, EventArgs e)
	{
		labMarkee.Left -= 3;
		// 文字走完, 從右邊重新開始
		if (labMarkee.Right < 0)
		{
			labMarkee.Text = (nowPlayTitle == "" ? ktvMarkee : nowPlayTitle) + Main.playList;
			labMarkee.Left = Width;
		}
	}
}
