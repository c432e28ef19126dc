/*
 * Switches on the Camera component of this object at Start.
 */
using UnityEngine;

public class activateCamera : MonoBehaviour
{
    void Start()
    {
        this.gameObject.GetComponent<Camera>().enabled = true;
    }
}
