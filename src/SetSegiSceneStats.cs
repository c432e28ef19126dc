/*
 * At start, when a SEGICascaded is assigned, gives it the scene's sun light, sky color and
 * spherical-skylight flag.
 */
using Rewired;
using UnityEngine;

public class SetSegiSceneStats : MonoBehaviour {

	public SEGICascaded segi;
	public Light Sun;
	public Color SkyColor;
	public bool IsSphericalLight;

	void Start () {
		if (segi) {
			segi.sun = Sun;
			segi.skyColor = SkyColor;
			segi.sphericalSkylight = IsSphericalLight;
		}
	}
}
