/*
 * On Start, applies the configured cursor visibility and lock mode once to the global cursor.
 */
using UnityEngine;

public class CursorControl : MonoBehaviour
{
    public bool CursorVisibility;
    public CursorLockMode LockMode;

    // Use this for initialization
    void Start()
    {
        Cursor.visible = CursorVisibility;
        Cursor.lockState = LockMode;
    }
}
