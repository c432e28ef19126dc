/*
 * Exposes a single method that destroys this GameObject when invoked.
 */
using UnityEngine;

public class DestroyOnEvent : MonoBehaviour
{
    public void DestroyObject()
    {
        Destroy(gameObject);
    }
}
