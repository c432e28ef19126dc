using UnityEngine;

/// <summary>
/// Both Unity hooks are empty, so attaching it has no runtime effect.
/// </summary>
public class MedalsControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
