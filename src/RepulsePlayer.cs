/*
 * Holds a direction setting and a force, with no behaviour.
 */
using UnityEngine;

public class RepulsePlayer : MonoBehaviour
{
	public TransformDirection LocalDir;

	public float Force = 1f;
}
