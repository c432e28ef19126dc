/*
 * Zeroes the camera shake force every frame while enabled, suppressing any shake set elsewhere.
 */
using UnityEngine;

public class StopShaking : MonoBehaviour
{
    void Update()
    {
        HedgeCamera.Shakeforce = 0;
    }
}
