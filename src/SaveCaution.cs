/*
 * Hides every object in obj at start and counts time down by scaled frame time. Once time reaches
 * zero it shows them all and disables itself, so Update stops and the objects are shown only once.
 * A time of zero or less shows them on the first Update.
 */
using UnityEngine;

/// <summary>
/// セーブ注意表示
/// 指定時間経過後にオブジェクトを表示する
/// </summary>
public class SaveCaution : MonoBehaviour
{
    [SerializeField] private GameObject[] obj;      // 表示するオブジェクト
    [SerializeField] private float time;            // 表示までの時間

    private void Start()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(false);
        }
    }

    private void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0f)
        {
            for (int i = 0; i < obj.Length; i++)
            {
                obj[i].SetActive(true);
            }
            enabled = false;
        }
    }
}
