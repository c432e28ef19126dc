/*
 * Detaches this object from its parent on start, making it a root object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NullParent : MonoBehaviour
{

	void Start ()
    {
        transform.parent = null;
    }
}
