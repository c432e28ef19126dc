using UnityEngine;

/// <summary>
/// A light drawn by the custom light system: it is in CustomLightSystem's set while enabled.
/// </summary>
[ExecuteInEditMode]
public class CustomLight : MonoBehaviour
{
	public void OnEnable()
	{
		CustomLightSystem.instance.Add(this);
	}

	public void Start()
	{
		CustomLightSystem.instance.Add(this);
	}

	public void OnDisable()
	{
		CustomLightSystem.instance.Remove(this);
	}
}
