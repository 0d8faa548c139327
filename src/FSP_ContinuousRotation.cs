/*
 * Rotates the object each frame at X, Y, Z degrees per second, around its own axes if local, else
 * world axes.
 */
using UnityEngine;

public class FSP_ContinuousRotation : MonoBehaviour {

	public float X;
	public float Y;
	public float Z;

	public bool local;

	void Update () 
	{
		if (local) 
		{
			transform.Rotate (X * Time.deltaTime, Y * Time.deltaTime, Z * Time.deltaTime);
		}
		if (!local) 
		{
			transform.Rotate (X * Time.deltaTime, Y * Time.deltaTime, Z * Time.deltaTime, Space.World);
		}
	}
}
