/*
 * Flips every collider on this object between enabled and disabled on a fixed physics-step
 * cadence.
 */
using UnityEngine;


public class ToggleColliders : MonoBehaviour
{
    private int count;
    public int Frequency = 4;

    private void FixedUpdate()
    {
        count++;
        // With Frequency 4, count must reach 5, so the colliders flip on every fifth FixedUpdate.
        if (count > Frequency)
        {
            ColliderToggle();
            count = 0;
        }
    }

    private void ColliderToggle()
    {
        foreach (Collider c in GetComponents<Collider>())
        {
            if (c.enabled == true)
            {
                c.enabled = false;
            }
            else
            {
                c.enabled = true;
            }
        }
    }
}
