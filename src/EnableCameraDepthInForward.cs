using UnityEngine;

/* 
 * Description:
 * This script enables camera depth at the beginning of a scene.
 * Useful if you have objects that have shaders that require depth values.
 * 
 * ADD THIS TO ANYTHING WITH FOGGY EFFECTS WHERE THE PLAYER CAN SEE.
 */

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {

    void Start() {
        Set();
	}

    void Set() {
        // Only a camera with no depth mode is changed, so a mode set elsewhere is kept; forward
        // rendering gives fog shaders no depth texture unless asked.
        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }
}
