using System.Collections.Generic;

/// <summary>
/// 画面デバッグログ
/// Keeps the last lines of the on-screen debug log.
/// </summary>
public static class DebugScreenLog
{
	private const int MAX_LINE = 20;
	private static readonly Queue<string> lines = new Queue<string>();

	public static void Add(string text)
	{
		lines.Enqueue(text);
		while (lines.Count > MAX_LINE)
			lines.Dequeue();
	}
}
