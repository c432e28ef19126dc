/*
 * Fades a colour shared by all instances toward black and applies it to this object's Light each
 * frame.
 */
using UnityEngine;

public class RightFingerLight : MonoBehaviour
{
	private void Start()
	{
		this.ligh = base.GetComponent<Light>();
	}

	private void Update()
	{
		// Each instance runs this fade, so two instances fade the shared colour twice per frame.
		RightFingerLight.RightFingerColor = Color.Lerp(RightFingerLight.RightFingerColor, Color.black, Time.deltaTime * 2f);
		this.ligh.color = RightFingerLight.RightFingerColor;
	}

	public static Color RightFingerColor;

	private Light ligh;
}
