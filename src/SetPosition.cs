using UnityEngine;

/// <summary>
/// Keeps this object at Target's position, moved Offset units along a direction given each frame.
/// </summary>
public class SetPosition : MonoBehaviour
{
	public Transform Target;
	public float Offset;

	public void UseDynamicOffset(Vector3 direction)
	{
		transform.position = Target.position + direction * Offset;
	}
}
