/*
 * Lowers the static FadeWhite, shared by every instance, by FadeSpeed per second, stops it at -1,
 * and writes it to the material property Prop every frame.
 */
using UnityEngine;

public class Fade : MonoBehaviour {

    public static float FadeWhite = 0;
    public Material FadeMat;
    public string Prop;
    public float FadeSpeed = 3;

	// Update is called once per frame
	void Update () {

        FadeWhite -= FadeSpeed * Time.deltaTime;

        if(FadeWhite < -1)
        {
            FadeWhite = -1;
        }

        FadeMat.SetFloat(Prop, FadeWhite);
	}
}
