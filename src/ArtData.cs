/*
 * Stores a title and a description as strings set on a component.
 */
using UnityEngine;

public class ArtData : MonoBehaviour {
	
	public string Title;
	
	public string Description;
}
