/*
 * When AddDepth is set, attaches a DepthOfField component to the Cam object once at Start.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
public class AddCameraEffect : MonoBehaviour
{
    public GameObject Cam;
    public bool AddDepth;
    public DepthOfFieldDeprecated Depth;
    private void Start()
    {
        if (AddDepth)
        {
            Cam.AddComponent<DepthOfField>();
        }
    }
}
