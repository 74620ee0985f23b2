/*
 * Shows a borderless, topmost 220×48 black window in the top-right corner of the primary screen's
 * working area. It displays the application's product name in bold gold on a label that fills the
 * window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JetKTV2025;

// 角落的標誌; 沒有標誌圖時顯示程式名稱
public class logo : Form
{
	public logo()
	{
		FormBorderStyle = FormBorderStyle.None;
		TopMost = true;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.Manual;
		BackColor = Color.Black;
		Rectangle area = Screen.PrimaryScreen.WorkingArea;
		Bounds = new Rectangle(area.Right - 220, area.Top, 220, 48);
		var labLogo = new Label();
		labLogo.Dock = DockStyle.Fill;
		labLogo.TextAlign = ContentAlignment.MiddleCenter;
		labLogo.Font = new Font(Font.FontFamily, 18F, FontStyle.Bold);
		labLogo.ForeColor = Color.Gold;
		labLogo.Text = Application.ProductName;
		Controls.Add(labLogo);
	}
}
