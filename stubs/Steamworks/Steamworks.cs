// Stand-in for Steam (Steamworks.NET and its SteamManager), a sign-in service: the game language and
// the signed-in account are settings of the stand-in, which the host may change.
namespace Steamworks
{
	public static class SteamApps
	{
		public static string language = "english";
		public static string GetCurrentGameLanguage() { return language; }
	}

	public static class SteamUser
	{
		public static uint accountId = 1;
		public static CSteamID GetSteamID() { return new CSteamID { accountId = accountId }; }
	}

	public struct CSteamID
	{
		internal uint accountId;
		public AccountID_t GetAccountID() { return new AccountID_t { m_AccountID = accountId }; }
	}

	public struct AccountID_t
	{
		public uint m_AccountID;
	}
}

public static class SteamManager
{
	public static bool Initialized = true;
}
