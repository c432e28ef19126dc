/*
 * Counts elapsed seconds and sets a private flag once past one second.
 */
using UnityEngine;

public class AnimatorSet : MonoBehaviour
{
    private bool phys;
    public float timer;
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 1 && !phys)
        {
            phys = true;
        }
    }
}
