/*
 * Drives a full-screen fade image for a cutscene and then hands off to the next scene. Static
 * flags FadeOut, HasFaded and End let other code steer it, directly or through SetFade and
 * EndScene. When the fade nears full cover, an Animator Next trigger fires and the fade reverses.
 * When End is set, the scene loads as a stage, as the map, or by name; the Start button sets End.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class CutsceneControl : MonoBehaviour
{
    public Image Fade;
    public static float FadeSpeed = 1;
    public static bool FadeOut;
    public Color B;
    public Color BT;
    public static bool HasFaded;
    public bool SetFadeSpeedOnStart;
    float d;
    public float FadeSpeedOnStart = 0.5f;
    float dc;
    public static bool End;
    public string SceneToGo;
    bool endForever;
    public Animator Anim;
    public bool StartFaded;
    [Header("GoToStage")]
    public bool NextIsStage;
    public bool NextIsMap;
    float c = 0;
    Player Pewinp;
    // Use this for initialization
    void Start()
    {
        Pewinp = ReInput.players.GetPlayer(0);
        FadeOut = false;
        // FadeSpeed is static, so this override persists until End resets it to 1.
        if(SetFadeSpeedOnStart) {FadeSpeed = FadeSpeedOnStart;}
        if(StartFaded) {d = 0;}
        else {d = 1;}
    }

    // Update is called once per frame
    void Update()
    {
        c += Time.deltaTime;
        // d runs from 0 to 1: the color is BT at 0 and B at 1. It is applied before d moves, so it
        // lags one frame.
        Fade.color = Color.Lerp(BT, B, Mathf.Clamp01(d));
        if (FadeOut)
        {
            d += Time.deltaTime * FadeSpeed;
        }
        else
        {
            d -= Time.deltaTime * FadeSpeed;
        }
        d = Mathf.Clamp01(d);
        // After d has been at 0.95 or more for over 0.3 s, Next fires and FadeOut turns false so
        // the screen clears again; SetFade(2) sets endForever, which blocks this and keeps the
        // screen covered.
        if (d >= 0.95f && !endForever)
        {
            dc += Time.deltaTime;
            if (dc > 0.3f)
            {
                if (Anim != null) { Anim.SetTrigger("Next"); }
                dc = 0; HasFaded = true;  FadeOut = false;
            }
        }
        // The static flags are reset before loading so they do not carry over into the next scene.
        if (End)
        {
            FadeOut = false;
            HasFaded = false;
            FadeSpeed = 1;
            End = false;
            if (NextIsStage)
            { SceneController.LoadStageLoading(SceneToGo);}
            else if (NextIsMap)
            { SceneController.LoadMapScreen();}
            else
            { SceneController.LoadSceneViaName(SceneToGo);}
        }
        // Start presses in the first 0.1 s of the scene are ignored.
        if (Pewinp.GetButtonDown("Start") && c > 0.1f)
        {
            EndScene();
        }
    }
    /// <summary>
    /// 0 fades in, 1 fades out, 2 fades out and disables the automatic Next cycle; any other
    /// nonzero value also fades out.
    /// </summary>
    public void SetFade(int state)
    {
        if (state == 0)
        {
            FadeOut = false;
        }
        else { if (state == 2) { endForever = true;} FadeOut = true;}
    }
    public void EndScene()
    {
        End = true;
    }
}
