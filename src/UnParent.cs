/*
 * Detaches this object from any parent on Start, making it a root object.
 */
using UnityEngine;

public class UnParent : MonoBehaviour {

	void Start () {
        transform.parent = null;
	}
}
