/*
 * Copies the mesh material's emission color onto the light each frame.
 */
using UnityEngine;

public class SetLightColorToMaterial : MonoBehaviour {

	public Light Lig;
	public MeshRenderer Mesh;

	void Update () {
		Lig.color = Mesh.material.GetColor ("_EmissionColor");
	}
}
