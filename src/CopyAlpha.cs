/*
 * Each frame copies the alpha of a named color property on one of a mesh's materials onto a UI
 * image, keeping the image's own RGB.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyAlpha : MonoBehaviour 
{
	public Image UiImage;
	public MeshRenderer CopyObject;
	public int Index;

	public string Propriety = "_Color";
	
	Color color;
	void Start ()
	{
		color = UiImage.color;
		Update();
	}
	
	void Update ()
	{
		color.a = CopyObject.materials[Index].GetColor(Propriety).a;
		UiImage.color = color;
	}
}
