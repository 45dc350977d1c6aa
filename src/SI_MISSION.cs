/// <summary>
/// ミッション記録
/// The array sizes are part of the save file layout.
/// </summary>
public class SI_MISSION
{
	public int u16CatchCount_B;
	public int u16ClearCount;
	public int u16ConstellationDenominator;
	public int[] u32CatchRanking;
	public int u32ClearCatchCount;
	public int u32ClearSize;
	public int u32ClearTime;
	public int u32FallenStarTime;
	public int[] u8CatchRankCategory;
	public int[] u8CatchRankName;
	public int u8FallenStarCount;
	public int u8FallenStarName;
	public int u8FallenStarType;
	public int u8Name_A;
	public int u8Rating;
	public int u8Shine;
	public int u8Size_A;
	public int u8SwAppear;
	public int u8SwClear;
	public int u8SwPresent;

	public SI_MISSION()
	{
		// The three ranking arrays get three entries each. Every other field is a single int that
		// stays 0 until set.
		u32CatchRanking = new int[3];
		u8CatchRankCategory = new int[3];
		u8CatchRankName = new int[3];
	}
}
