/*
 * Runs the switch from Astra to Rastra once Astra's HP falls to HpToChange. After that check
 * passes, Update counts seconds in count through three stages: before TransitionDuration it aims
 * the camera at AstraLookPos with player control off and pulls Romalo toward Astra; before
 * TransitionLagging it swaps in Rastra once and keeps aiming; then it restores camera and input
 * and disables itself. Start must run first to cache the animators, health and original FOV.
 */
using UnityEngine;

public class AstraBossFightTransition:MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Static and shared by all instances; GetInitialStuff resets it to false, and
    /// Astra.DoTheTransition sets it true.
    /// </summary>
    public static bool AstraTransition=true;
    public float CameraDistance = 10;
    public float TransitionDuration=2.1f;
    public float TransitionLagging=3.6f;
    public float FOV_Anim=14;
    [Header("LockOn")]
    public Transform AstraTargert;
    public Transform RastraTarget;
    [Header("Characters")]
    public Transform Astra;
    public Transform Rastra;
    public Transform Romalo;
    public Transform RomaloGround;
    public Vector3 RomaloOffset;
    private Animator AnimAstra;
    private Animator AnimRomalo;
    private EnemyHealth AstraHp;
    public GameObject IHB_TransitionParticle;
    bool started;
    float count;

    [Header("Camera")]
    public Camera MainCam;
    bool SecondPhase;
    [Header("When")]
    public float HpToChange = 200;
    float CamFOV;
    public Transform AstraLookPos;
    public Transform RastraLookPos;
    public PlayerBinput PlayerInput;
    public PlayerBhysics Player;
    #endregion
    #region ControlVariables
    private bool firstTime;
    #endregion
    #region
    void Start()
    {
        GetInitialStuff();
    }

    void GetInitialStuff()
    {
        CamFOV = MainCam.fieldOfView;
        // Both lookups read from the object assigned to Player, replacing any PlayerInput
        // reference with the PlayerBinput found there.
        PlayerInput = Player.GetComponent<PlayerBinput>();
        Player = Player.GetComponent<PlayerBhysics>();
        AstraTransition = false;
        AnimAstra = Astra.GetComponent<Animator>();
        AnimRomalo = Romalo.GetComponent<Animator>();
        AstraHp = Astra.GetComponent<EnemyHealth>();
        if (GetComponent<BossFightBehaviour>() != null)
        {
            // Lock-on starts on Astra; the second stage moves it to Rastra.
            GetComponent<BossFightBehaviour>().BossTargetObject = AstraTargert.gameObject;
        }
    }
    #endregion
    bool initialTrigger;
    void Update()
    {
        #region Firstime;
        if (firstTime)
        {
            GetInitialStuff();
            firstTime = false;
        }
        #endregion
        if (started)
        {
            count += Time.deltaTime;
            if (count < TransitionDuration)
            {
                CamLookAt();
                MainCam.GetComponent<HedgeCamera>().enabled = false;
                PlayerInput.enabled = false;
                // Clears every button flag each frame, so flags left set when input was turned off
                // read as released.
                ResetPlayerInputButtons();
                // initialTrigger makes the NextPhase triggers fire on the first frame only.
                if (!initialTrigger)
                {
                    AnimAstra.SetTrigger("NextPhase");
                    AnimRomalo.SetTrigger("NextPhase");
                    initialTrigger = true;
                }
                RomaloGround.gameObject.SetActive(false);
                Vector3 nextPos = Astra.position;
                nextPos += RomaloOffset;
                // The lerp factor grows with frame time: at 60 fps, 6/60 moves Romalo 10% of the
                // remaining gap to Astra plus RomaloOffset each frame.
                Romalo.position = Vector3.Lerp(Romalo.position, nextPos, Time.deltaTime * 6);
            }
            // Needs TransitionLagging above TransitionDuration; otherwise this stage is skipped
            // and the swap to Rastra never happens.
            if(count >= TransitionDuration && count < TransitionLagging)
            {
                if (!SecondPhase)
                {
                    AstraLookPos = RastraLookPos;
                    /// Direct lock-on to the target for the second phase.
                    if (GetComponent<BossFightBehaviour>() != null)
                    {
                        GetComponent<BossFightBehaviour>().BossTargetObject = RastraTarget.gameObject;
                    }
                    /// At this point the player is seeing the transition IHB explosion. These changes are not seen.
                    Astra.gameObject.SetActive(false);
                    Romalo.gameObject.SetActive(false);
                    Rastra.position = Astra.position;
                    Rastra.gameObject.SetActive(true);
                    Rastra.GetComponent<EnemyAttacks>().Enemy_IntegratedHitBoxFireObject(IHB_TransitionParticle);
                    SecondPhase = true;
                }
                CamLookAt();
            }
            else if(count >= TransitionLagging)
            {
                // With the defaults, stage one spans 0 to 2.1 s and the swap stage spans 2.1 to
                // 3.6 s; this restore runs once.
                MainCam.GetComponent<HedgeCamera>().enabled = true;
                PlayerInput.enabled = true;
                MainCam.fieldOfView = CamFOV;
                enabled = false;
            }

        }
        else
        {
            // Starts the sequence once HP is at or below HpToChange, which is 200 by default.
            if (AstraHp.HP <= HpToChange)
            {
                started = true;
            }
        }
    }
    void ResetPlayerInputButtons()
    {
        PlayerInput.A = false;
        PlayerInput.Y = false;
        PlayerInput.B = false;
        PlayerInput.X = false;
        PlayerInput.L1 = false;
        PlayerInput.R1 = false;
        PlayerInput.R1_Hold = false;
        PlayerInput.A_Tap = false;
        PlayerInput.B_Tap = false;
        PlayerInput.X_Tap = false;
        PlayerInput.Y_Tap = false;
        PlayerInput.R1_Tap = false;
        PlayerInput.L1_Tap = false;
    }
    void CamLookAt()
    {
        // Eases the camera toward the look point and the FOV toward FOV_Anim on each call, and
        // zeroes the player's velocity so the player stays put through both stages.
        var RotationDirection = Quaternion.LookRotation(AstraLookPos.position - MainCam.transform.position);
        MainCam.transform.rotation = Quaternion.Lerp(MainCam.transform.rotation, RotationDirection, Time.deltaTime * 4f);
        MainCam.fieldOfView = Mathf.Lerp(MainCam.fieldOfView, FOV_Anim, Time.deltaTime * 3f);
        Player.rigid.velocity = Vector3.zero;
    }
}
