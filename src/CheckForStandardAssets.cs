using UnityEngine;

/// <summary>
/// Awake and Update also run in the editor, not only in play mode.
/// </summary>
[ExecuteInEditMode]
public class CheckForStandardAssets : MonoBehaviour
{
    void Awake()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }
}
