/*
 * At start, parents this object to Parent and places it at Offset in Parent's local space.
 */
using UnityEngine;

public class SetParent : MonoBehaviour 
{
	public Vector3 Offset;
	public Transform Parent;

	void Start()
	{
		this.transform.position = Vector3.zero;
		this.transform.parent = Parent;
		this.transform.localPosition = Offset;
	}
}
