/*
 * Each frame, applies rotationAxis (normalized once in Start) times rotationSpeed as Euler degrees
 * per scaled second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour 
{
	[SerializeField] private Vector3 rotationAxis;			// 回転軸
	[SerializeField] private float rotationSpeed;			// 回転速度

	private void Start ()
	{
		rotationAxis.Normalize();
	}

	private void Update () 
	{
		transform.Rotate( rotationAxis * rotationSpeed * Time.deltaTime);
	}
}
