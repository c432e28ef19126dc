/*
 * Holds a checkpoint's renderer, on flag and reference transforms.
 */
using UnityEngine;

public class CheckPointData : MonoBehaviour {

	public MeshRenderer Renderer;
	public bool IsOn {get; set;}
	public Transform CheckPos;

	public Transform StageTranform;
}
