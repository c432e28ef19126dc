/*
 * Sets the global time scale back to normal speed on start.
 */
using UnityEngine;

public class RestoreTime : MonoBehaviour
{
	private void Start()
	{
		Time.timeScale = 1f;
	}
}
