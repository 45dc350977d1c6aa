/// <summary>
/// ゲーム記録
/// The array sizes are part of the save file layout; the photos fill most of SAVE_DATA_SIZE.
/// </summary>
public class SI_GAME
{
	public int s16LastAccessStarNo;
	public int s8EndingMovieNo;
	public int u16StarDustCount;
	public int u32CatchPersonCount;
	public int u32EndingCount;
	public int u32KataMaxSize;
	public int u32MoonMaxSize;
	public int u8EquipItem;
	public int u8GetAllItem;
	public int[] u8ItemList;
	public int u8SwAllClear;
	public int u8SwAppearNewConstellation;
	public int u8SwAppearNewPresent;
	public int u8SwAppearNewPrince;
	public int[] u8SwItem;
	public int[] u8SwMonoCatch;
	public int[] u8SwMovie;
	public int[] u8SwNameMonoCatch;
	public int u8SwVisitToMemory;
	public int firstOujiStar;
	public int explainedEternal;
	public byte[][] newPhoto;
	public int[] newPhotoSize;
	public char[][] newPhotoDate;
	public byte[][] memoryPhoto;
	public int[] memoryPhotoSize;
	public char[][] memoryPhotoDate;
	public int[] oujiArray;
	public int canLoadSaveData;
	public int trialVersion;

	public SI_GAME()
	{
		u8ItemList = new int[8];
		u8SwItem = new int[8];
		// MONO_IDX_MAX is the highest index, so + 1 gives one slot for every index from 0 to 1358,
		// 1359 slots in all.
		u8SwMonoCatch = new int[Define.MONO_IDX_MAX + 1];
		u8SwMovie = new int[8];
		u8SwNameMonoCatch = new int[Define.MONO_IDX_MAX + 1];
		// Makes three new-photo slots and twelve memory-photo slots, each with its own size and
		// date arrays.
		newPhoto = NewPhotos(3, out newPhotoSize, out newPhotoDate);
		memoryPhoto = NewPhotos(12, out memoryPhotoSize, out memoryPhotoDate);
		oujiArray = new int[24];
	}

	/// <summary>
	/// Builds count buffers and size and date arrays of the same length, all index-aligned, so
	/// photo[i], size[i] and date[i] describe one slot. Sizes start at 0.
	/// </summary>
	private static byte[][] NewPhotos(int count, out int[] size, out char[][] date)
	{
		var photo = new byte[count][];
		size = new int[count];
		date = new char[count][];
		for (int i = 0; i < count; i++)
		{
			// Every buffer is IMAGE_BASE_SIZE * IMAGE_RATE_SIZE bytes and is allocated up front,
			// so the record's memory grows with the slot counts above.
			photo[i] = new byte[SaveManager2.IMAGE_BASE_SIZE * SaveManager2.IMAGE_RATE_SIZE];
			// Each date slot holds 10 characters, all '\0' until set.
			date[i] = new char[10];
		}
		return photo;
	}
}
