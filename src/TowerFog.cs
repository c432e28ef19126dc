using UnityEngine;

public class TowerFog : MonoBehaviour
{
    Transform Player;

    public AnimationCurve AltitudeTransparency;
    public MeshRenderer Fog;

    Color tint;
    // Use this for initialization
    void Start ()
    {
        Player = PlayerBhysics.GetPlayerTranform();
        // The tint's RGB is cached once, and only alpha is driven afterwards.
        tint = Fog.sharedMaterial.GetColor("_TintColor");

    }
	
	// Update is called once per frame
	void Update ()
    {
        // Alpha follows the curve keyed on player height. The shared material changes for every
        // renderer that uses it.
        tint.a = AltitudeTransparency.Evaluate(Player.position.y);
        Fog.sharedMaterial.SetColor("_TintColor", tint);
	}
}
