/*
 * Ties the post-processing chromatic aberration to the player's speed. Start loads graphics
 * settings and sets the intensity to zero. After that, every frame eases the intensity toward a
 * target taken from a curve.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class DynamicEffects : MonoBehaviour {
    public PlayerBhysics Player;
    public PostProcessingBehaviour Post;
    public AnimationCurve SpeedBlurAmm;
    public GraphicsMenu Graph;

    public float BlurLerpingSpeed = 2;
	// Use this for initialization
	void Start () {
        Graph.LoadSettings();
        ChromaticAberrationModel.Settings setting = Post.profile.chromaticAberration.settings;
        setting.intensity = 0;
        Post.profile.chromaticAberration.settings = setting;
    }
	
	// Update is called once per frame
	void Update () {
        SetChromatic();
    }

    void SetChromatic()
    {
        var chromatic = Post.profile.chromaticAberration;

        // Squared speed divided by MaxSpeed twice equals (speed/MaxSpeed) squared, so at half of
        // MaxSpeed the curve is sampled at 0.25 and at MaxSpeed it is sampled at 1.
        float targetIntensity = SpeedBlurAmm.Evaluate(Player.rigid.velocity.sqrMagnitude / Player.MaxSpeed / Player.MaxSpeed);

        var setting = chromatic.settings;
        setting.intensity = Mathf.Lerp(setting.intensity, targetIntensity, Time.deltaTime * BlurLerpingSpeed);
        chromatic.settings = setting;
    }

    


}
