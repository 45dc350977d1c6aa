/// <summary>
/// 定数
/// </summary>
public static class Define
{
	/// <summary>
	/// The highest mono index.
	/// </summary>
	public const int MONO_IDX_MAX = 1358;
	public const int ON = 1;
}

namespace DefineEnum
{
	public enum LANGUAGE { JAPANESE, ENGLISH, FRENCH, GERMAN, ITALIAN, SPANISH }

	/// <summary>
	/// Only mission 6 and the versus missions are named. VS_00 is 31, so VS_01 to VS_07 run 32 to
	/// 38, and GAMEINFO_MIS_MAX is 39.
	/// </summary>
	public enum GAMEINFO_MIS
	{
		GAMEINFO_MIS_06 = 6,
		GAMEINFO_VS_00 = 31,
		GAMEINFO_VS_01,
		GAMEINFO_VS_02,
		GAMEINFO_VS_03,
		GAMEINFO_VS_04,
		GAMEINFO_VS_05,
		GAMEINFO_VS_06,
		GAMEINFO_VS_07,
		GAMEINFO_MIS_MAX,
	}

	public enum GAMEINFO_MODE { GAMEINFO_MODE_1P, GAMEINFO_MODE_VS }

	public enum GI_GAMETYPE { GI_GAMETYPE_N, GI_GAMETYPE_A, GI_GAMETYPE_B, GI_GAMETYPE_C, GI_GAMETYPE_D, GI_GAMETYPE_E, GI_GAMETYPE_F, GI_GAMETYPE_S, GI_GAMETYPE_X }

	public enum GAMEINFO_CLEAR { GAMEINFO_CLEAR_PLAY }

	/// <summary>
	/// These enums declare no members, so a variable of one holds only a cast number, 0 by default.
	/// </summary>
	public enum GAMEINFO_RESULT { }
	public enum GI_DEST { }
	public enum GI_CLEVEL { }
	public enum GI_GMODE { }
	public enum GI_NEXT { }
	public enum GAMEINFO_STATE { }
	public enum GAMEINFO_SEP { }
}
