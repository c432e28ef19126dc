using UnityEngine;

/// <summary>
/// Runs in the editor too. The fog appears only on a camera object.
/// </summary>
[ExecuteInEditMode]
public class SF_FogEditor : MonoBehaviour {

	[Tooltip("The shader shoud come with the script, just create a material and make it that shader.")]
	public Material FogMaterial;

	Camera cam;
	void Start () {
		cam = GetComponent<Camera>();
	}
	
	void Update () {
		Vector3 v = cam.transform.rotation.eulerAngles.normalized;
	}
	 // OnRenderImage executes after rendering 
    // only if the script is attached to a camera
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The fog blit happens only while a FogMaterial is assigned.
        if (FogMaterial)        
            Graphics.Blit(source, destination, FogMaterial);
        
    } 
}
