/*
 * Keeps three JSON slots in one encrypted file, with slotData as the working copy. Awake drops
 * duplicate instances, resets slotData, then reads, decrypts and deserializes the file into
 * saveData. Save copies slotData into a slot and rewrites the whole file. Load copies a slot from
 * memory back into slotData.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// セーブマネージャ
/// セーブ 
/// ロード
/// ゲームを起動したときに自動でロードして使ってくださいな
/// </summary>
public class SaveManager : SingletonMonoBehaviour<SaveManager> {

    /// <summary>
    /// Holds three slots; the constructor runs Init on each, so a new slot is titled "new".
    /// </summary>
    [Serializable]
    public class SaveData
    {
        public int Version = 1;
        public Slot[] data = new Slot[3];
        public SaveData()
        {
            for(int i = 0; i < data.Length; ++i)
            {
                data[i].Init();
            }
        }
    }

    [Serializable]
    public struct Slot
    {
        public string title;
        public int katamariSize;    // 霞の大きさ

        public void Init()
        {
            title = "new";
        }
    }


    /// <summary>
    /// セーブする
    /// </summary>
    /// <returns></returns>
	public bool Save(int slotNo)
    {
        DebugScreenLog.Add("----0");

        var result = false;

        // Slot is a struct, so this stores a copy of slotData; a slotNo outside 0 to 2 throws
        // before anything is written.
        saveData.data[slotNo] = slotData;


        DebugScreenLog.Add("----1");

        // The whole SaveData, all three slots, is serialized, so every Save rewrites the file in
        // full.
        var saveJson = JsonUtility.ToJson(saveData);
        Debug.Log("SAVE :" + saveJson);
        DebugScreenLog.Add(saveJson);
        
        DebugScreenLog.Add("----2");

        // 暗号化
        string encrypted_str = Crypt.Encrypt(saveJson);

        // UTF8
        Encoding enc = Encoding.GetEncoding("utf-8");
        var data = enc.GetBytes(encrypted_str);

        // 書き込み
        result =  FileManager.Instance.Write(FileManager.PersistentPath, fileName, data);

        return result;
    }

    /// <summary>
    /// ロードする
    /// </summary>
    /// <returns></returns>
    public bool Load(int slotNo)
    {
        // Reads only the in-memory data filled by Awake; no file access happens here.
        slotData = saveData.data[slotNo];

        var result = false;

        return result;
    }

    // Use this for initialization
    void Awake ()
    {
        // A second instance destroys its own GameObject and skips loading.
        if (this != SingletonMonoBehaviour<SaveManager>.Instance) {
            Destroy(this.gameObject);
            return;
        }

        slotData.Init();

        byte[] data = null;
        // 読み込み
        data = FileManager.Instance.Read(FileManager.PersistentPath, fileName);

        // When Read yields null, saveData keeps the three fresh slots from its field initializer.
        if (data != null)
        {
            // UTF8
            Encoding enc = Encoding.UTF8;
            string loadedDatajson = enc.GetString(data);

            // 復号化
            string decrypted_str = Crypt.Decrypt(loadedDatajson);

            Debug.Log("LOAD :" + decrypted_str);
            DebugScreenLog.Add(decrypted_str);
            // デシリアライズ
            saveData = JsonUtility.FromJson<SaveData>(decrypted_str);
        }
    }
		
    void OnDestroy()
    {
    }

    /// <summary>
    /// Stored under FileManager.PersistentPath.
    /// </summary>
    private string fileName = "savedata.sav";
    private SaveData saveData = new SaveData();
    public Slot slotData = new Slot();

}
