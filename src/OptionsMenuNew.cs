/*
 * Switches from this menu to the graphics menu by hiding this object and showing GraphicsMenu.
 */
using Rewired;
using Rewired.ControllerExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class OptionsMenuNew : MonoBehaviour
{
	public GameObject GraphicsMenu;

	public void GoToGraphics()
	{
		this.gameObject.SetActive(false);
		this.GraphicsMenu.SetActive(true);
	}
}
