using System;
using System.Runtime.InteropServices;

/// <summary>
/// 画質設定
/// The window title is set through user32, so only on Windows.
/// </summary>
public static class QualitySetting
{
	[DllImport("user32.dll")]
	private static extern IntPtr GetActiveWindow();

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	private static extern bool SetWindowText(IntPtr hWnd, string text);

	public static void SetWindowTitle(string title)
	{
		if (OperatingSystem.IsWindows())
		{
			SetWindowText(GetActiveWindow(), title);
		}
	}
}
