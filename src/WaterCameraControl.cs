using UnityEngine;
using UnityEngine.SceneManagement;

public class WaterCameraControl : MonoBehaviour {

	public MeshRenderer Fog;
	
	void FixedUpdate () {
		// Cleared every physics step and re-enabled by OnTriggerStay, so fog shows only while
		// touching water.
		Fog.enabled = false;
        
    }//Fixed Update

    void OnTriggerStay(Collider col)
    {
        if (col.tag == "Water")
        {
            Fog.enabled = true;
        }
    }//On Trigger stay

    void OnTriggerExit(Collider col)
    {

    }

}//Code Ends here
