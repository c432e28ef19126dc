using UnityEngine;

/// <summary>
/// Holds no fields, and its per-frame Update does no work.
/// </summary>
public class DeletePlayerPrefsOnPress : MonoBehaviour
{   
    // Update is called once per frame
    void Update()
    {
    }
}
