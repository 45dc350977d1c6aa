/*
 * Stores up to three game slots and one settings file as raw binary in a folder per Steam account.
 * Save writes GlobalWork field by field into a buffer sized 8,388,608 bytes, records its CRC32 in
 * the settings data, then writes the slot file. Load accepts only a file of exactly that size and
 * reads it back into a SaveData struct in the same field order; SetSaveData then copies that
 * struct into GlobalWork and applies the volumes. SystemSave and SystemLoad send SystemSaveData
 * bytes through the same file helpers. SaveData.Init must run before Load, since Load fills arrays
 * that Init allocates.
 */
using MyGame;
using Steamworks;
using System.Text;
using System.IO;
using UnityEngine;

/// <summary>
/// セーブデータ2
/// </summary>
public class SaveManager2
{
    /// <summary>
    /// Slot files append the enum name, so Slot.ONE is stored at "Save/saveDataONE" under the
    /// account folder; the '/' in both names is what CheckDirectory uses to find the folder to
    /// create.
    /// </summary>
    private static string saveSlotName = "Save/saveData";
    private static string saveSystemName = "Save/systemData";

    /// <summary>
    /// 暗号化有無
    /// </summary>
    private static bool isCrypt = false;

    /// <summary>
    /// Every photo is padded to IMAGE_BASE_SIZE * IMAGE_RATE_SIZE = 524,288 bytes when written.
    /// </summary>
    public static readonly int IMAGE_BASE_SIZE = 1024;
    public static readonly int IMAGE_RATE_SIZE = 512;
    /// <summary>
    /// 524,288 × (1 + 3 + 12) = 8,388,608 bytes. Save allocates its stream with this capacity, and
    /// Load and FileSizeCheck accept only a file of exactly this length, so changing it makes
    /// existing slot files unreadable.
    /// </summary>
    public static readonly long SAVE_DATA_SIZE =
      IMAGE_BASE_SIZE * IMAGE_RATE_SIZE +
      3 * IMAGE_BASE_SIZE * IMAGE_RATE_SIZE +
      12 * IMAGE_BASE_SIZE * IMAGE_RATE_SIZE;

    /// <summary>
    /// ONE to THREE are 0 to 2, stored as saveSlotIndex, and the CRC key uses value + 1; MAX
    /// follows them, so (int)Slot.MAX is 3.
    /// </summary>
    public enum Slot
    {
        ONE, 
        TWO,
        THREE,
        MAX,
    }

    // ユーザー設定保存
    public static void SystemSave(ref SystemSaveData r_systemData)
    {
        // Writes the settings bytes unchanged and ignores the result of SwitchSave.
        SwitchSave(saveSystemName, r_systemData.GetBytes());
    }
    // ユーザー設定読み込み
    public static bool SystemLoad(ref SystemSaveData r_systemData)
    {
        byte[] data = null;
        // Returns false when the settings file is missing or SetBytes rejects its bytes; no size
        // check is made here.
        if (!SwitchLoad(saveSystemName, out data))
        {
            return false;
        }

        if (!r_systemData.SetBytes(data))
        {
            return false;
        }

        return true;
    }

    // ゲーム毎のユーザー設定反映
    public static void SetSaveData(ref SaveManager2.SaveData r_saveData, GlobalWork gWork)
    {
        // Arrays such as siMission, isVibration and saveYMD are handed over as references, so
        // gWork and r_saveData share them afterwards; s32MoveType is stored as gWork.moveType.
        gWork.saveSlotIndex = r_saveData.saveSlotIndex;
        gWork.u32MoonMaxSize        = r_saveData.u32MoonMaxSize;
        gWork.u32KataMaxSize        = r_saveData.u32KataMaxSize;
        gWork.siMission             = r_saveData.siMission;
        gWork.siGame                = r_saveData.siGame;
        gWork.moveType              = r_saveData.s32MoveType;
        gWork.isVibration           = r_saveData.isVibration;
        gWork.isStereo              = r_saveData.isStereo;
        gWork.bgmVolume             = r_saveData.bgmVolume;
        gWork.seVolume              = r_saveData.seVolume;
        gWork.saveYMD               = r_saveData.saveYMD;
        gWork.saveTime              = r_saveData.saveTime;
        gWork.u8Sw1stMakikomi       = r_saveData.u8Sw1stMakikomi;
        gWork.u8Sw1stKuzure         = r_saveData.u8Sw1stKuzure;
        gWork.u8Sw1stMvMonoSuccess  = r_saveData.u8Sw1stMvMonoSuccess;
        gWork.u8Sw1stMvMonoFailure  = r_saveData.u8Sw1stMvMonoFailure;
        gWork.u8Sw1stRest           = r_saveData.u8Sw1stRest;
        gWork.u8Sw1stWater          = r_saveData.u8Sw1stWater;
        gWork.u8Sw1stPhoto          = r_saveData.u8Sw1stPhoto;

        //変更した設定をシーンにてサウンドに反映
        SingletonMonoBehaviour<SoundController>.Instance.SetVolume(SoundController.eAudioMixerGroup.BGM, gWork.bgmVolume);
        SingletonMonoBehaviour<SoundController>.Instance.SetVolume(SoundController.eAudioMixerGroup.SE, gWork.seVolume);
    }

    public static void SwitchInit()
    {
    }

    /// <summary>
    /// 存在していないパスを作る
    /// </summary>
    /// <param name="path"></param>
    private static void CheckDirectory(string path)
    {
        //末尾がファイル指定か
        if (path.LastIndexOf('.') != 0)
        {
            //ファイルならディレクトリを作っておく
            var dirName = path.Substring(0, path.LastIndexOf('/'));
            // Everything before the last '/' is the folder, e.g. ".../<account>/Save" for a slot
            // path. This branch runs for any path whose last '.' is not at index 0, including one
            // with no '.', and every caller passes a file path.
            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }
        }
        else
        {
            //ディレクトリ作る
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }

    /// <summary>
    /// セーブ
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="data"></param>
    private static bool SwitchSave(string fileName, byte[] data)
    {
        // SteamUserIDを取得します
        var userID = SteamUser.GetSteamID();
        // ".../LocalLow/..." from persistentDataPath becomes ".../Local/...", then
        // "/Saved/SaveGames/<account ID>/" and the file name are appended. ExistFileInner,
        // GetFileSize and SwitchLoad repeat this formula, and all four must stay identical or
        // reads will not find what was written.
        var writePath = Application.persistentDataPath.Replace("/LocalLow/", "/Local/") + "/Saved/SaveGames/" + userID.GetAccountID().m_AccountID.ToString() + "/" + fileName;

        // パス作る
        CheckDirectory(writePath);

        // With isCrypt false, both file kinds are raw bytes; turning it on changes the on-disk
        // format of every save.
        if (isCrypt)
        {
            // 暗号化
            var enryptData = Crypt.Encrypt(data);

            // FileMode.Create truncates an existing file, so no old tail is left behind.
            // Write(byte[]) adds no length prefix, so the file length equals the array length,
            // which the size checks rely on.
            using (var rw = new FileStream(writePath, FileMode.Create))
            {
                using (var w = new BinaryWriter(rw))
                {
                    w.Write(enryptData);
                }
            }
        }
        else
        {
            using (var rw = new FileStream(writePath, FileMode.Create))
            {
                using (var w = new BinaryWriter(rw))
                {
                    w.Write(data);
                }
            }
        }

        // Returns true on every path that completes; I/O errors escape as exceptions.
        return true;
    }

    /// <summary>
    /// 該当データの有無を確認する
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public static bool ExistFile(Slot slot)
    {
        // Checks only that the file exists, not its size or contents; FileSizeCheck covers the
        // size.
        return ExistFileInner(saveSlotName + slot.ToString());
    }

    /// <summary>
    /// 該当データの有無を確認する
    /// </summary>
    /// <returns></returns>
    public static bool ExistSystemData()
    {
        // Same existence check for the settings file, without a slot suffix.
        return ExistFileInner(saveSystemName);
    }

    /// <summary>
    /// 該当データの有無を確認する
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private static bool ExistFileInner(string fileName)
    {
        // SteamUserIDを取得します
        var userID = SteamUser.GetSteamID();
        var writePath = Application.persistentDataPath.Replace("/LocalLow/", "/Local/") + "/Saved/SaveGames/" + userID.GetAccountID().m_AccountID.ToString() + "/" + fileName;

        return File.Exists(writePath);
    }

    public static bool FileSizeCheck(Slot slot)
    {
        // A missing file gives size 0, so the check fails. This measures the length on disk,
        // whereas SwitchLoad compares the length after decryption; the two differ only when
        // isCrypt is on.
        long fileSize = GetFileSize(saveSlotName + slot.ToString());

        return fileSize == SAVE_DATA_SIZE;
    }

    /// <summary>
    /// 該当データのサイズを取得する
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private static long GetFileSize(string fileName)
    {
        // SteamUserIDを取得します
        var userID = SteamUser.GetSteamID();
        var writePath = Application.persistentDataPath.Replace("/LocalLow/", "/Local/") + "/Saved/SaveGames/" + userID.GetAccountID().m_AccountID.ToString() + "/" + fileName;

        if (!File.Exists(writePath))
        {
            return 0;
        }

        FileInfo cFileInfo = new FileInfo(writePath);
        return cFileInfo.Length;
    }

    /// <summary>
    /// ロード
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="data"></param>
    private static bool SwitchLoad(string fileName, out byte[] data, long sizeCheck = 0)
    {
        // SteamUserIDを取得します
        var userID = SteamUser.GetSteamID();
        var readPath = Application.persistentDataPath.Replace("/LocalLow/", "/Local/") + "/Saved/SaveGames/" + userID.GetAccountID().m_AccountID.ToString() + "/" + fileName;

        // data is null on every false return that happens before a read.
        data = null;
        byte[] cryptKeyWork = null;

        if (!File.Exists(readPath))
        {
            return false;
        }

        // 暗号化
        if (isCrypt)
        {
			// The whole file is read, then decrypted into data.
			using (FileStream sr = new FileStream(readPath, FileMode.Open)) {
				cryptKeyWork = new byte[sr.Length];
				// 暗号化済みのデータ読み込み
                sr.Read(cryptKeyWork, 0, cryptKeyWork.Length);
			}

            //暗号化されたデータを読み込み、復号化
            data = Crypt.Decrypt(cryptKeyWork);
        }
        else
        {
            using (FileStream sr = new FileStream(readPath, FileMode.Open))
            {
                // The array is sized to the whole file, so data holds every stored byte.
                data = new byte[sr.Length];
                // データ読み込み
                sr.Read(data, 0, data.Length);
            }
        }

        // When a size is given, a file of another size (truncated or damaged) is not read
        if (sizeCheck != 0 && data.Length != sizeCheck)
        {
            return false;
        }

        return true;
    }

    // シリアライズしてセーブ
    public static void Save(GlobalWork gWork, Slot slot, bool emptyMode = false)
    {
        // 空モード(0:プレイ中, 1:ロード可, 2:空)
        if (emptyMode)
        {
            // An empty-mode save writes full data, but canLoadSaveData 0 makes a later Load of
            // this slot return false.
            gWork.siGame.canLoadSaveData = 0;
        }
        else
        {
            gWork.siGame.canLoadSaveData = 1;
        }

        // スロット保持
        gWork.saveSlotIndex = (int)slot;

        // Built inside the stream scope and used after it to compute the CRC and write the file.
        byte[] data;

        // データ作成ストリーム作る
        using (var stream = new MemoryStream((int)SAVE_DATA_SIZE))
        {
            // 書き込みなので処理速度よりメモリ抑制のためここでnew
            BinaryWriter w = new BinaryWriter(stream);

            // Fields are written in exactly the order Load reads them, with no tags or counts.
            // Adding, removing or reordering a field here must be mirrored in Load and must still
            // fit within SAVE_DATA_SIZE.
            w.Write(gWork.u32MoonMaxSize);
            w.Write(gWork.u32KataMaxSize);

            // One record per siMission entry; Load reads as many as its own array holds (44 after
            // Init), so gWork.siMission must have the same count.
            foreach (var i in gWork.siMission)
            {
                w.Write(i.u16CatchCount_B);
                w.Write(i.u16ClearCount);
                w.Write(i.u16ConstellationDenominator);
                // Inner arrays are written without their lengths, so Load depends on its target
                // arrays having the same lengths.
                foreach (var j in i.u32CatchRanking)
                {
                    w.Write(j);
                }
                w.Write(i.u32ClearCatchCount);
                w.Write(i.u32ClearSize);
                w.Write(i.u32ClearTime);
                w.Write(i.u32FallenStarTime);
                foreach (var j in i.u8CatchRankCategory)
                {
                    w.Write(j);
                }
                foreach (var j in i.u8CatchRankName)
                {
                    w.Write(j);
                }
                w.Write(i.u8FallenStarCount);
                w.Write(i.u8FallenStarName);
                w.Write(i.u8FallenStarType);
                w.Write(i.u8Name_A);
                w.Write(i.u8Rating);
                w.Write(i.u8Shine);
                w.Write(i.u8Size_A);
                w.Write(i.u8SwAppear);
                w.Write(i.u8SwClear);
                w.Write(i.u8SwPresent);
            }

            {
                // All game-progress fields follow the mission records in one block.
                var v = gWork.siGame;
                w.Write(v.s16LastAccessStarNo);
                w.Write(v.s8EndingMovieNo);
                w.Write(v.u16StarDustCount);
                w.Write(v.u32CatchPersonCount);
                w.Write(v.u32EndingCount);
                w.Write(v.u32KataMaxSize);
                w.Write(v.u32MoonMaxSize);
                w.Write(v.u8EquipItem);
                w.Write(v.u8GetAllItem);
                foreach (var j in v.u8ItemList)
                {
                    w.Write(j);
                }
                w.Write(v.u8SwAllClear);
                w.Write(v.u8SwAppearNewConstellation);
                w.Write(v.u8SwAppearNewPresent);
                w.Write(v.u8SwAppearNewPrince);
                foreach (var j in v.u8SwItem)
                {
                    w.Write(j);
                }
                foreach (var j in v.u8SwMonoCatch)
                {
                    w.Write(j);
                }
                foreach (var j in v.u8SwMovie)
                {
                    w.Write(j);
                }
                foreach (var j in v.u8SwNameMonoCatch)
                {
                    w.Write(j);
                }
                w.Write(v.u8SwVisitToMemory);
                w.Write(v.firstOujiStar);
                w.Write(v.explainedEternal);
                for (int i = 0; i < v.newPhoto.Length; i++)
                {
                    var writeBytes = v.newPhoto[i];

                    // imgSizeで大きさが違うので、同じ大きさで書き出す
                    byte[] pairByte = new byte[IMAGE_BASE_SIZE * IMAGE_RATE_SIZE];
                    // A shorter photo is zero-filled to 524,288 bytes; a longer one makes
                    // Array.Copy throw before anything reaches disk.
                    System.Array.Copy(writeBytes, pairByte, writeBytes.Length);

                    // Load reads this back with ReadBytes(v.newPhoto[i].Length), so the loading
                    // SaveData's photo arrays must already be 524,288 bytes long.
                    w.Write(pairByte);
                }
                foreach (var j in v.newPhotoSize)
                {
                    w.Write(j);
                }
                for (int i = 0; i < v.newPhotoDate.Length; i++)
                {
                    // Written as chars and read back with ReadChars using the target array's
                    // existing length.
                    w.Write(v.newPhotoDate[i]);
                }
                for (int i = 0; i < v.memoryPhoto.Length; i++)
                {
                    var writeBytes = v.memoryPhoto[i];
                    
                    // imgSizeで大きさが違うので、同じ大きさで書き出す
                    byte[] pairByte = new byte[IMAGE_BASE_SIZE * IMAGE_RATE_SIZE];
                    System.Array.Copy(writeBytes, pairByte, writeBytes.Length);

                    // Same fixed-size padding as newPhoto, so every memory photo takes exactly
                    // 524,288 bytes.
                    w.Write(pairByte);
                }
                foreach (var j in v.memoryPhotoSize)
                {
                    w.Write(j);
                }
                for (int i = 0; i < v.memoryPhotoDate.Length; i++)
                {
                    w.Write(v.memoryPhotoDate[i]);
                }
                foreach (var j in v.oujiArray)
                {
                    w.Write(j);
                }
                // canLoadSaveData was set at the top of Save, so the flag chosen by emptyMode is
                // what gets stored.
                w.Write(v.canLoadSaveData);
                w.Write(v.trialVersion);
            }

            // Each bool takes one byte and is read back with ReadBoolean.
            foreach (var i in gWork.isVibration)
            {
                w.Write(i);
            }
            w.Write(gWork.isStereo);

            // Each float takes four bytes and is read back with ReadSingle.
            w.Write(gWork.bgmVolume);
            w.Write(gWork.seVolume);
            foreach (var i in gWork.moveType)
            {
                w.Write(i);
            }

            //現在時刻を保存する
            gWork.saveYMD = System.DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
            // "yyyy/MM/dd" in the invariant culture gives exactly 10 ASCII characters, matching
            // the char[10] from Init. The writer's default UTF-8 encoding stores each one in one
            // byte, and Load reads them back with ReadChars(10).
            foreach(var i in gWork.saveYMD)
            {
                w.Write(i);
            }
            // A two-digit hour, a colon and two-digit minutes make 5 characters, matching char[5]
            // and ReadChars(5); the value is also kept in gWork for display.
            gWork.saveTime = System.DateTime.Now.ToString("HH:mm").ToCharArray();
            foreach (var i in gWork.saveTime)
            {
                w.Write(i);
            }

            // The last seven fields; anything appended after them must also be read in this
            // position in Load.
            w.Write(gWork.u8Sw1stMakikomi);
            w.Write(gWork.u8Sw1stKuzure);
            w.Write(gWork.u8Sw1stMvMonoSuccess);
            w.Write(gWork.u8Sw1stMvMonoFailure);
            w.Write(gWork.u8Sw1stRest);
            w.Write(gWork.u8Sw1stWater);
            w.Write(gWork.u8Sw1stPhoto);

            // byte配列を会得し、割り切れないデータ量か確認できるようメモ
            data = stream.GetBuffer();
        }

        // crcを計算し、ユーザーデータに渡しておく
        SystemSaveData tempSystemData = new SystemSaveData();
        // The result is ignored, so when no settings file exists, the CRC is added to a newly
        // constructed SystemSaveData.
        SystemLoad(ref tempSystemData);

        // GetBuffer returns the whole underlying array, not just the written bytes. While the
        // content fits the initial capacity, data is exactly SAVE_DATA_SIZE bytes with zero
        // padding at the end, and the CRC covers that padding too.
        var crc = MyUtility.Crc32(data, 0, data.Length);

        // The key runs from "crcSlot1" for Slot.ONE to "crcSlot3" for Slot.THREE.
        tempSystemData.SetData("crcSlot" + ((int)(slot + 1)).ToString(), crc.ToString());
        // Settings are written before the slot file, so if the slot write throws, the stored CRC
        // already describes data that never reached disk.
        SystemSave(ref tempSystemData);

        SwitchSave(saveSlotName + slot.ToString(), data);
    }

    // バイト列のまま読み込み
    public static bool LoadBytes(out byte[] saveData, Slot slot)
    {
        // No size check, and canLoadSaveData is not examined; returns the bytes as stored,
        // decrypted when isCrypt is on.
        return SwitchLoad(saveSlotName + slot.ToString(), out saveData);
    }

    // ロードしてデシリアライズ
    public static bool Load(ref SaveManager2.SaveData saveData, Slot slot)
    {
        // スロット保持
        saveData.saveSlotIndex = (int)slot;


        byte[] data;
        
        // 読み込み
        if (!SwitchLoad(saveSlotName + slot.ToString(), out data, SAVE_DATA_SIZE))
        {
            // Fails when the file is missing or is not exactly SAVE_DATA_SIZE bytes; saveData then
            // has only saveSlotIndex changed.
            return false;
        }

        // データ格納したストリーム作成
        using (var stream = new MemoryStream(data))
        {
            // 以下データ格納
            BinaryReader r = new BinaryReader(stream);

            // Values are consumed in Save's write order. Every array below must already exist with
            // its saved length, so a SaveData without Init throws at the first array loop.
            saveData.u32MoonMaxSize = r.ReadInt32();
            saveData.u32KataMaxSize = r.ReadInt32();

            // Assigning to fields of the loop variable compiles only because SI_MISSION is a
            // reference type, so the values land in the array's own objects.
            foreach (var i in saveData.siMission)
            {
                i.u16CatchCount_B = r.ReadInt32();
                i.u16ClearCount = r.ReadInt32();
                i.u16ConstellationDenominator = r.ReadInt32();
                for (int j = 0; j < i.u32CatchRanking.Length; j++)
                {
                    i.u32CatchRanking[j] = r.ReadInt32();
                }
                i.u32ClearCatchCount = r.ReadInt32();
                i.u32ClearSize = r.ReadInt32();
                i.u32ClearTime = r.ReadInt32();
                i.u32FallenStarTime = r.ReadInt32();
                for (int j = 0; j < i.u8CatchRankCategory.Length; j++)
                {
                    i.u8CatchRankCategory[j] = r.ReadInt32();
                }
                for (int j = 0; j < i.u8CatchRankName.Length; j++)
                {
                    i.u8CatchRankName[j] = r.ReadInt32();
                }
                i.u8FallenStarCount = r.ReadInt32();
                i.u8FallenStarName = r.ReadInt32();
                i.u8FallenStarType = r.ReadInt32();
                i.u8Name_A = r.ReadInt32();
                i.u8Rating = r.ReadInt32();
                i.u8Shine = r.ReadInt32();
                i.u8Size_A = r.ReadInt32();
                i.u8SwAppear = r.ReadInt32();
                i.u8SwClear = r.ReadInt32();
                i.u8SwPresent = r.ReadInt32();
            }
            {
                var v = saveData.siGame;
                v.s16LastAccessStarNo = r.ReadInt32();
                v.s8EndingMovieNo = r.ReadInt32();
                v.u16StarDustCount = r.ReadInt32();
                v.u32CatchPersonCount = r.ReadInt32();
                v.u32EndingCount = r.ReadInt32();
                v.u32KataMaxSize = r.ReadInt32();
                v.u32MoonMaxSize = r.ReadInt32();
                v.u8EquipItem = r.ReadInt32();
                v.u8GetAllItem = r.ReadInt32();
                for (int j = 0; j < v.u8ItemList.Length; j++)
                {
                    v.u8ItemList[j] = r.ReadInt32();
                }
                v.u8SwAllClear = r.ReadInt32();
                v.u8SwAppearNewConstellation = r.ReadInt32();
                v.u8SwAppearNewPresent = r.ReadInt32();
                v.u8SwAppearNewPrince = r.ReadInt32();
                for (int j = 0; j < v.u8SwItem.Length; j++)
                {
                    v.u8SwItem[j] = r.ReadInt32();
                }
                for (int j = 0; j < v.u8SwMonoCatch.Length; j++)
                {
                    v.u8SwMonoCatch[j] = r.ReadInt32();
                }
                for (int j = 0; j < v.u8SwMovie.Length; j++)
                {
                    v.u8SwMovie[j] = r.ReadInt32();
                }
                for (int j = 0; j < v.u8SwNameMonoCatch.Length; j++)
                {
                    v.u8SwNameMonoCatch[j] = r.ReadInt32();
                }
                v.u8SwVisitToMemory = r.ReadInt32();
                v.firstOujiStar = r.ReadInt32();
                v.explainedEternal = r.ReadInt32();
                for (int i = 0; i < v.newPhoto.Length; i++)
                {
                    // The number of bytes read comes from the existing photo array, which must be
                    // the padded 524,288 bytes or every later field is read out of step.
                    v.newPhoto[i] = r.ReadBytes(v.newPhoto[i].Length);
                }
                for (int i = 0; i < v.newPhotoSize.Length; i++)
                {
                    v.newPhotoSize[i] = r.ReadInt32();
                }
                for (int i = 0; i < v.newPhotoDate.Length; i++)
                {
                    // ReadChars returns new arrays, replacing the originals after taking their
                    // lengths.
                    v.newPhotoDate[i] = r.ReadChars(v.newPhotoDate[i].Length);
                }
                for (int i = 0; i < v.memoryPhoto.Length; i++)
                {
                    v.memoryPhoto[i] = r.ReadBytes(v.memoryPhoto[i].Length);
                }
                for (int i = 0; i < v.memoryPhoto.Length; i++)
                {
                    v.memoryPhotoSize[i] = r.ReadInt32();
                }
                for (int i = 0; i < v.memoryPhotoDate.Length; i++)
                {
                    v.memoryPhotoDate[i] = r.ReadChars(v.memoryPhotoDate[i].Length);
                }
                for (int i = 0; i < v.oujiArray.Length; i++)
                {
                    v.oujiArray[i] = r.ReadInt32();
                }
                // Decides Load's result: only 1 counts as loadable.
                v.canLoadSaveData = r.ReadInt32();
                v.trialVersion = r.ReadInt32();
            }

            for (int i = 0; i < saveData.isVibration.Length; i++)
            {
                // One byte per flag, two flags after Init.
                saveData.isVibration[i] = r.ReadBoolean();
            }
            saveData.isStereo = r.ReadBoolean();
            saveData.bgmVolume = r.ReadSingle();
            saveData.seVolume = r.ReadSingle();
            for (int i = 0; i < saveData.s32MoveType.Length; i++)
            {
                saveData.s32MoveType[i] = r.ReadInt32();
            }

            //保存時刻を読み込む
            saveData.saveYMD  = r.ReadChars(saveData.saveYMD.Length);
            // Reads 5 chars after the 10 date chars, matching the lengths set by Init.
            saveData.saveTime = r.ReadChars(saveData.saveTime.Length);
            
            saveData.u8Sw1stMakikomi      = r.ReadInt32();
            saveData.u8Sw1stKuzure        = r.ReadInt32();
            saveData.u8Sw1stMvMonoSuccess = r.ReadInt32();
            saveData.u8Sw1stMvMonoFailure = r.ReadInt32();
            saveData.u8Sw1stRest          = r.ReadInt32();
            saveData.u8Sw1stWater         = r.ReadInt32();
            // Reading stops here; any zero padding after this point is left unread.
            saveData.u8Sw1stPhoto         = r.ReadInt32();
        }

        // ロード可能なデータの時のみtrue
        return (saveData.siGame.canLoadSaveData == 1);
    }

	//-------------------------------------------------------+
	//直接使用しないデータ繋ぎ
	//-------------------------------------------------------+
	public struct SaveData {
		/// <summary>
		/// -1 after Init means no slot; Load sets it to the slot number. The struct is passed by
		/// ref to Load and SetSaveData so their changes reach the caller, and copies still share
		/// its arrays.
		/// </summary>
		public int  				saveSlotIndex;				// 何番スロットのデータか
		public int  				u32MoonMaxSize;					// 月の鰭最大値
		public int  				u32KataMaxSize;					// 霞の最大
		public SI_MISSION[]			siMission;			// 星座
		public SI_GAME				siGame;				// 蒼穹鉱
		public bool[]				isVibration;
		public int[]				s32MoveType;
		public bool					isStereo;
		public float				bgmVolume;
		public float				seVolume;
		public char[] 				saveYMD;
		public char[] 				saveTime;
		public int  				u8Sw1stMakikomi;
		public int  				u8Sw1stKuzure;
		public int  				u8Sw1stMvMonoSuccess;
		public int  				u8Sw1stMvMonoFailure;
		public int  				u8Sw1stRest;
		public int  				u8Sw1stWater;
		public int  				u8Sw1stPhoto;
			
		public void Init()
		{
			saveSlotIndex       = -1;
			// 44 mission records; Load reads exactly this many, and Save writes as many as
			// gWork.siMission holds.
			siMission           = new SI_MISSION[44];
            for (int i = 0; i < siMission.Length; i++)
            {
                siMission[i] = new SI_MISSION();
            }
			// Array lengths inside SI_GAME set how many items, photo bytes and date chars Load
			// reads.
			siGame              = new SI_GAME();
			isVibration         = new bool[2];
			s32MoveType         = new int[2];
			// Lengths 10 and 5 match the date and time formats used by Save.
			saveYMD             = new char[10];
			saveTime            = new char[5];
		
			// Volumes start at full; fields that are not set here, such as isStereo, keep their
			// defaults of false and 0.
			bgmVolume           = 1.0f;
			seVolume            = 1.0f;
		}
	}
}
