/*
 * Flips the GridLayoutGroup's enabled state on every frame, so the layout runs only on alternate
 * frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleGridLayout : MonoBehaviour 
{
    public GridLayoutGroup Group;
    void Update()
    {
        toggleSystem();
    }

    void toggleSystem()
    {
        if (Group.enabled == true)
        {
            Group.enabled = false;
        }
        else
        {
            Group.enabled = true;
        }
    }
}
