/*
 * Runs a cut-scene between boss forms on a timeline that count measures in seconds. Start caches
 * the camera FOV and disables the component until StartTransition enables it. Update first freezes
 * player and camera control and aims the camera at FloatLookPos. Once TransitionDuration has
 * passed, it swaps FloatFEMPos for FLOAT_MENPos at the same pose. After TransitionLagging it
 * restores the camera, input and FOV and disables itself.
 */
using UnityEngine;

public class FloatBossProgression : MonoBehaviour
{
    [Header("Objects")]
    public Camera MainCam;
    public Transform FloatFEMPos;
    public Transform FLOAT_MENPos;
    public Animator StageAnim;
    public PlayerBinput PlayerInput;
    public PlayerBhysics Player;
    public ActionManager Action;

    public Objects_Interaction ObjInt;



    float count;
    bool SecondPhase;
    float CamFOV;

    [Header("Parameters")]
    public float CameraDistance = 10;
    public float TransitionDuration = 2.1f;
    public float TransitionLagging = 3.6f;
    public float FOV_Anim = 14;

    public Transform FloatLookPos;


    // Use this for initialization
    void Start()
    {
        CamFOV = MainCam.fieldOfView;
        this.enabled = false;
    }

    public void StartTransition()
    {
        this.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // count is never reset, so a second StartTransition goes straight to the restoring branch.
        count += Time.deltaTime;

        if (count < TransitionDuration)
        {
            CamLookAt();

            MainCam.GetComponent<HedgeCamera>().enabled = false;
            PlayerInput.enabled = false;
            ResetPlayerInputButtons();
            // The camera and input disabling, the button clearing and InvTimer are reapplied every
            // frame of the first window, not only once.
            ObjInt.InvTimer = 40;
        }

        if (count >= TransitionDuration && count < TransitionLagging)
        {
            // Fields left unassigned are fetched from the player here. With the default values
            // this window runs from 2.1 to 3.6 seconds.
            if (Action==null)
            {
                Action = Player.GetComponent<ActionManager>();
            }
            if (Action.Action!=0)
            {
                Action.ChangeAction(0);
            }

            if (ObjInt == null)
            {
                ObjInt = Player.GetComponent<Objects_Interaction>();
            }
            ObjInt.InvTimer = 20;

            // SecondPhase makes the model swap and the stage trigger happen only on the first
            // frame of the window.
            if (!SecondPhase)
            {
                FloatFEMPos.gameObject.SetActive(false);
                FLOAT_MENPos.position = FloatFEMPos.position;
                FLOAT_MENPos.rotation = FloatFEMPos.rotation;
                FLOAT_MENPos.gameObject.SetActive(true);

                if (StageAnim!=null)
                {
                    StageAnim.SetTrigger("Next");
                }
                SecondPhase = true;
            }
            CamLookAt();
        }

        else if (count >= TransitionLagging)
        {
            MainCam.GetComponent<HedgeCamera>().enabled = true;
            PlayerInput.enabled = true;
            this.enabled = false;
            MainCam.fieldOfView = CamFOV;
        }


    }

    /// <summary>
    /// Clears the latched button and tap flags so none stays set while input is disabled.
    /// </summary>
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
        // Eases the rotation at rate 4 and the FOV toward FOV_Anim at rate 3. It also zeroes the
        // player's velocity on each call, holding the player in place.
        Quaternion rotcache = Quaternion.LookRotation(FloatLookPos.position - MainCam.transform.position);
        MainCam.transform.rotation = Quaternion.Lerp(MainCam.transform.rotation, rotcache, Time.deltaTime * 4);
        MainCam.fieldOfView = Mathf.Lerp(MainCam.fieldOfView, FOV_Anim, Time.deltaTime * 3);
        Player.rigid.velocity = Vector3.zero;
    }
}
