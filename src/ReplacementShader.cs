/*
 * Swaps the attached camera's shaders for RepShader by RenderType while enabled, even in edit
 * mode, and restores them on disable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ReplacementShader : MonoBehaviour
{
	private void OnEnable()
	{
		if (this.RepShader != null)
		{
			base.GetComponent<Camera>().SetReplacementShader(this.RepShader, "RenderType");
		}
	}

	private void OnDisable()
	{
		base.GetComponent<Camera>().ResetReplacementShader();
	}

	public Shader RepShader;
}
