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
	/// A route of ROOT_NUM random waypoints from where it stands, so it is never empty; a waypoint
	/// where it already stands gives way to the next one in the list.
	/// </summary>
	public List<Transform> GetNaveRoot(Transform from)
	{
		var root = new List<Transform>();
		Vector3 pos = from.localPosition;
		for (int i = 0; i < ROOT_NUM; i++)
		{
			Transform point = _listPoint[Random.Range(0, _listPoint.Count)];
			if (point.localPosition == pos)
			{
				point = _listPoint[(_listPoint.IndexOf(point) + 1) % _listPoint.Count];
			}
			root.Add(point);
			pos = point.localPosition;
		}
		return root;
	}
}
