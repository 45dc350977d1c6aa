using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// ユーザー設定
/// Key/value settings, kept as JSON.
/// </summary>
public class SystemSaveData
{
	private Dictionary<string, string> data = new Dictionary<string, string>();

	public void SetData(string key, string value)
	{
		data[key] = value;
	}

	public byte[] GetBytes()
	{
		return JsonSerializer.SerializeToUtf8Bytes(data);
	}

	/// <summary>
	/// false, with nothing changed, when the bytes are not such settings.
	/// </summary>
	public bool SetBytes(byte[] bytes)
	{
		try
		{
			var read = JsonSerializer.Deserialize<Dictionary<string, string>>(bytes);
			if (read == null)
				return false;
			data = read;
			return true;
		}
		catch (JsonException)
		{
			return false;
		}
	}
}
