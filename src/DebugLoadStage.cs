using UnityEngine;

public class DebugLoadStage : MonoBehaviour
{
    public int Stage;

    // Use this for initialization
    void Start()
    {
    
    }
}
