/*
 * Passes the camera image through the Effect material, also while in edit mode.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ClearFogEditor : MonoBehaviour {

	public Material Effect;
	void OnRenderImage (RenderTexture src, RenderTexture dst)
	{
		Graphics.Blit (src, dst, Effect);
	}
}
