using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キノコ隊長ナビゲーション
/// The waypoints are the child Transforms.
/// </summary>
public class KinokoFoolNavigation : MonoBehaviour
{
	private const int ROOT_NUM = 3;

	private List<Transform> _listPoint = new List<Transform>();

	public void SetupList()
	{
		_listPoint.Clear();
		foreach (Transform t in transform)
		{
			_listPoint.Add(t);
		}
	}

	public Vector3 GetRandomPos()
	{
		return _listPoint[Random.Range(0, _listPoint.Count)].localPosition;
	}

	/// <summary>
	/// A route of ROOT_NUM random waypoints, so it is never empty.
	/// </summary>
	public List<Transform> GetNaveRoot(Transform from)
	{
		var root = new List<Transform>();
		for (int i = 0; i < ROOT_NUM; i++)
		{
			root.Add(_listPoint[Random.Range(0, _listPoint.Count)]);
		}
		return root;
	}
}
