/*
 * Tests that save slots and settings written through SaveManager2 and the SaveManager component
 * read back the same, under a temporary folder set as the persistent data path with Steam account
 * id 77. Each test fills a GlobalWork or SystemSaveData, saves it, then reads it back into fresh
 * objects and compares fields, file sizes and checksums. Slot files are expected under
 * Saved/SaveGames/77/Save, named saveData followed by the slot's enum name. Dispose resets the
 * host through the base class and then deletes the folder.
 */
using System;
using System.Globalization;
using System.IO;
using MyGame;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SaveTests : Scene
{
	/// <summary>
	/// A hyphen-free GUID gives each test instance its own folder, so files left by one test cannot
	/// make another test's ExistFile or ExistSystemData checks pass.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N"));
	readonly GlobalWork gw;

	public SaveTests()
	{
		// The folder and account id are set before any save call, since the paths built in
		// SlotFile rely on both.
		Application.persistentDataPath = folder;
		Steamworks.SteamUser.accountId = 77;
		gw = new GameObject("GlobalWork").AddComponent<GlobalWork>();
	}

	/// <summary>
	/// For example, slot "ONE" gives folder/Saved/SaveGames/77/Save/saveDataONE; the tests use it
	/// to check a file's length or to truncate it.
	/// </summary>
	string SlotFile(string slot) { return Path.Combine(folder, "Saved", "SaveGames", "77", "Save", "saveData" + slot); }

	/// <summary>
	/// Init runs before Load so the target starts with initialised arrays; the data is returned
	/// whether or not Load succeeded, and result carries the outcome.
	/// </summary>
	SaveManager2.SaveData Loaded(SaveManager2.Slot slot, out bool result)
	{
		var data = new SaveManager2.SaveData();
		data.Init();
		result = SaveManager2.Load(ref data, slot);
		return data;
	}

	[Fact]
	public void SlotSavedIsLoadedBack()
	{
		// A culture whose date separator is not one character long
		CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
		gw.u32MoonMaxSize = 12;
		gw.siMission[43].u32CatchRanking[2] = 5;
		gw.siMission[43].u8SwPresent = 1;
		// Writing at index MONO_IDX_MAX means this array is longer than that constant.
		gw.siGame.u8SwNameMonoCatch[Define.MONO_IDX_MAX] = 1;
		gw.siGame.newPhoto[2][100] = 9;
		gw.siGame.memoryPhotoSize[11] = 300;
		gw.siGame.memoryPhotoDate[11] = "2026/12/13".ToCharArray();
		gw.siGame.trialVersion = 1;
		gw.isVibration[1] = true;
		gw.isStereo = true;
		gw.seVolume = 0.25f;
		gw.moveType[1] = 2;
		gw.u8Sw1stPhoto = 1;

		SaveManager2.Save(gw, SaveManager2.Slot.ONE);
		var data = Loaded(SaveManager2.Slot.ONE, out var result);

		Assert.True(result);
		// The slot file has the fixed length SAVE_DATA_SIZE whatever its contents.
		Assert.Equal(SaveManager2.SAVE_DATA_SIZE, new FileInfo(SlotFile("ONE")).Length);
		Assert.True(SaveManager2.ExistFile(SaveManager2.Slot.ONE));
		Assert.True(SaveManager2.FileSizeCheck(SaveManager2.Slot.ONE));
		// Slot.ONE maps to index 0, and Slot.TWO maps to 1, as the volume test below checks.
		Assert.Equal(0, data.saveSlotIndex);
		Assert.Equal(12, data.u32MoonMaxSize);
		Assert.Equal(5, data.siMission[43].u32CatchRanking[2]);
		Assert.Equal(1, data.siMission[43].u8SwPresent);
		Assert.Equal(1, data.siGame.u8SwNameMonoCatch[Define.MONO_IDX_MAX]);
		Assert.Equal(9, data.siGame.newPhoto[2][100]);
		Assert.Equal(300, data.siGame.memoryPhotoSize[11]);
		Assert.Equal("2026/12/13", new string(data.siGame.memoryPhotoDate[11]));
		// The test never sets canLoadSaveData, so reading back 1 shows that Save sets it.
		Assert.Equal(1, data.siGame.canLoadSaveData);
		Assert.Equal(1, data.siGame.trialVersion);
		Assert.Equal(new[] { false, true }, data.isVibration);
		Assert.True(data.isStereo);
		// The test never sets bgmVolume, so the default of 1 is expected.
		Assert.Equal(1f, data.bgmVolume);
		Assert.Equal(0.25f, data.seVolume);
		// The value set as gw.moveType comes back as s32MoveType.
		Assert.Equal(2, data.s32MoveType[1]);
		Assert.Equal(gw.saveYMD, data.saveYMD);
		Assert.Equal(gw.saveTime, data.saveTime);
		Assert.Equal(1, data.u8Sw1stPhoto);

		// After the slot is saved, the settings must hold exactly one entry: crcSlot1, the decimal
		// CRC32 of all bytes in slot ONE's file.
		Assert.True(SaveManager2.LoadBytes(out var bytes, SaveManager2.Slot.ONE));
		var settings = new SystemSaveData();
		Assert.True(SaveManager2.SystemLoad(ref settings));
		var expected = new SystemSaveData();
		expected.SetData("crcSlot1", MyUtility.Crc32(bytes, 0, bytes.Length).ToString());
		Assert.Equal(expected.GetBytes(), settings.GetBytes());
	}

	[Fact]
	public void EmptyMissingOrWrongSizedSlotDoesNotLoad()
	{
		// Saving with true as the third argument leaves slot THREE unreadable by Load, while slot
		// TWO was never written at all.
		SaveManager2.Save(gw, SaveManager2.Slot.THREE, true);
		Loaded(SaveManager2.Slot.THREE, out var empty);
		Loaded(SaveManager2.Slot.TWO, out var missing);

		Assert.False(empty);
		Assert.False(missing);
		Assert.False(SaveManager2.ExistFile(SaveManager2.Slot.TWO));
		Assert.False(SaveManager2.FileSizeCheck(SaveManager2.Slot.TWO));
		Assert.False(SaveManager2.LoadBytes(out _, SaveManager2.Slot.TWO));

		// Cutting the file to 100 bytes keeps it existing but makes the size check fail.
		using (var file = File.OpenWrite(SlotFile("THREE")))
			file.SetLength(100);
		Assert.True(SaveManager2.ExistFile(SaveManager2.Slot.THREE));
		Assert.False(SaveManager2.FileSizeCheck(SaveManager2.Slot.THREE));
	}

	[Fact]
	public void SettingsSavedAreLoadedBack()
	{
		// The folder is new, so no settings file exists yet.
		Assert.False(SaveManager2.ExistSystemData());
		var settings = new SystemSaveData();
		settings.SetData("stereo", "1");

		SaveManager2.SystemSave(ref settings);
		var loaded = new SystemSaveData();

		Assert.True(SaveManager2.ExistSystemData());
		Assert.True(SaveManager2.SystemLoad(ref loaded));
		Assert.Equal(settings.GetBytes(), loaded.GetBytes());
	}

	[Fact]
	public void DamagedSettingsLeaveTheSettingsAsTheyWere()
	{
		var settings = new SystemSaveData();
		SaveManager2.SystemSave(ref settings);
		// The settings file is overwritten with cut-off JSON, so SystemLoad must fail and leave
		// the target's entries untouched.
		File.WriteAllText(Path.Combine(folder, "Saved", "SaveGames", "77", "Save", "systemData"), "{\"crc\":");
		var kept = new SystemSaveData();
		kept.SetData("stereo", "1");
		var before = kept.GetBytes();

		Assert.False(SaveManager2.SystemLoad(ref kept));
		Assert.Equal(before, kept.GetBytes());
	}

	[Fact]
	public void SetSaveDataAppliesTheSaveAndTheVolumes()
	{
		gw.bgmVolume = 0.5f;
		gw.seVolume = 0f;
		gw.u32KataMaxSize = 40;
		SaveManager2.Save(gw, SaveManager2.Slot.TWO);
		var other = new GameObject("GlobalWork").AddComponent<GlobalWork>();
		var data = Loaded(SaveManager2.Slot.TWO, out _);

		SaveManager2.SetSaveData(ref data, other);

		Assert.Equal(1, other.saveSlotIndex);
		Assert.Equal(40, other.u32KataMaxSize);
		// Assert.Same shows that siGame is passed over by reference, not copied.
		Assert.Same(data.siGame, other.siGame);
		Assert.Equal(0.5f, other.bgmVolume);
		var mixer = Resources.Load<AudioMixer>("AudioMixer");
		Assert.True(mixer.GetFloat("BGMVolume", out var bgm));
		Assert.True(mixer.GetFloat("SEVolume", out var se));
		// 0.5 becomes 20·log10(0.5) ≈ −6.02 dB on the mixer, and a volume of 0 becomes the −80 dB
		// floor.
		Assert.Equal(-6.02f, bgm, 2);
		Assert.Equal(-80f, se);
	}

	[Fact]
	public void SaveManagerSlotIsEncryptedAndReadAtStart()
	{
		var manager = new GameObject("SaveManager").AddComponent<SaveManager>();
		manager.slotData.title = "mine";
		manager.slotData.katamariSize = 42;

		Assert.True(manager.Save(2));
		// The title must not appear as plain text in savedata.sav.
		Assert.DoesNotContain("mine", File.ReadAllText(Path.Combine(folder, "savedata.sav")));

		// After the reset a new manager reads the file at start; a second one added while it
		// exists compares equal to null, so it does not survive.
		Host.Reset();
		var later = new GameObject("SaveManager").AddComponent<SaveManager>();
		var second = new GameObject("SaveManager").AddComponent<SaveManager>();
		Assert.True(second == null);
		Assert.Equal("new", later.slotData.title);

		later.Load(2);
		Assert.Equal("mine", later.slotData.title);
		Assert.Equal(42, later.slotData.katamariSize);
		// Slot 0 was never saved, so loading it gives back the default title.
		later.Load(0);
		Assert.Equal("new", later.slotData.title);
	}

	public override void Dispose()
	{
		base.Dispose();
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}
}
