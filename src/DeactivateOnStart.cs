using UnityEngine;

public class DeactivateOnStart : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Runs on the first frame, so this object's Awake and OnEnable still execute before it
        // deactivates.
        gameObject.SetActive(false);
    }
}
