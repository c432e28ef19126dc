/*
 * Drives a three-phase boss fight with cutscenes between rounds, with the shared static Phase
 * running from 0 to 3. Other code sets the static StartCutsceneWin, StartCutsceneFail and
 * EndCutscene flags. Update reacts to a win or fail by hiding the player and the current boss and
 * showing that phase's cutscene. It reacts to EndCutscene by restoring gameplay and arming the
 * boss for the next phase on a win, or the same phase on a fail. LateUpdate starts the opening
 * cutscene on its first frame, then each frame pins the camera to the active cutscene and hides or
 * restores the UI objects.
 */
using UnityEngine;

public class CutsceneBossFightControl : MonoBehaviour
{
    [Header("Misc")]
    public bool ForceCharacter = true;
    /// <summary>
    /// Character index that LateUpdate keeps switching to while ForceCharacter is set and no tour
    /// is running.
    /// </summary>
    public int CharacterToForce = 6; 
    [Header("Camera")]
    public Camera Cam;
    /// <summary>
    /// Field of view captured in Start and restored by ResetGameplay when play resumes after a
    /// cutscene.
    /// </summary>
    float InitialFov;
    Transform Player;
    public GameObject PlayerSkinObject;
    Vector3 InitialPlayerPos;
    Vector3 InitialFreomPos;
    public UnityEngine.UI.Image FadeOut;

    [Header("Freom")]
    public GameObject Freom_Sword01;
    public GameObject Freom_Spear02;
    public GameObject Freom_Punch03;

    [Header("Freom")]
    public BossFightBehaviour BossFightBehaviourScript;
    public Transform Target_Sword;
    public Transform Target_Spear;
    public Transform Target_Punch;

    [Header("Cutscenes")]
    public GameObject Cut_Start;
    public Transform Cut_Start_CamPos;
    public float Cut_Start_Fov;

    public GameObject Cut_01_Fail;
    public Transform Cut_01_Fail_CamPos;
    public float Cut_01_Fail_Fov;
    public GameObject Cut_01_Win;
    public Transform Cut_01_Win_CamPos;
    public float Cut_01_Win_Fov;

    public GameObject Cut_02_Fail;
    public Transform Cut_02_Fail_CamPos;
    public float Cut_02_Fail_Fov;
    public GameObject Cut_02_Win;
    public Transform Cut_02_Win_CamPos;
    public float Cut_02_Win_Fov;

    public GameObject Cut_03_Fail;
    public Transform Cut_03_Fail_CamPos;
    public float Cut_03_Fail_Fov;
    public GameObject Cut_03_Win;
    public Transform Cut_03_Win_CamPos;
    public float Cut_03_Win_Fov;


    /// <summary>
    /// Set from outside this class; each is cleared here once the matching branch in Update has
    /// handled it, though the Phase 0 branch clears only EndCutscene.
    /// </summary>
    public static bool EndCutscene;
    public static bool StartCutsceneWin;
    public static bool StartCutsceneFail;
    /// <summary>
    /// False until the first LateUpdate captures the player and starts the opening cutscene; until
    /// then Update keeps the follow camera off.
    /// </summary>
    bool firsttime;

    public GameObject[] UiObj;
    public Animator FadeOutObj;
    CharcterAnimatorChange CharManage;
    public AudioSource ShineOnHitAudio;

    /// <summary>
    /// Set in Start and returned by GetCutsceneBossFightControl; with several instances, the last
    /// one to start wins.
    /// </summary>
    public static Transform ThisTransform;
    // Use this for initialization
    void Start()
    {
        ThisTransform = transform;
        InitialFov = Cam.fieldOfView;
        // Statics outlive scene loads, so Phase and the flags are cleared here on every start.
        Phase = 0;
        EndCutscene = false;
        StartCutsceneFail = false;
        StartCutsceneWin = false;
        Freom_Sword01.SetActive(false);
        Freom_Spear02.SetActive(false);
        Freom_Punch03.SetActive(false);
        
        //CutScenes
        Cut_Start.SetActive(false);

        Cut_01_Fail.SetActive(false);
        Cut_01_Win.SetActive(false);

        Cut_02_Fail.SetActive(false);
        Cut_02_Win.SetActive(false);

        Cut_03_Fail.SetActive(false);
        Cut_03_Win.SetActive(false);

        // Found once; LateUpdate uses it to force CharacterToForce.
        CharManage = FindObjectOfType<CharcterAnimatorChange>();
    }

    void ToggleUi(bool active)
    {
        for (int i = 0; i < UiObj.Length; i++)
        {
            UiObj[i].SetActive(active);
        }
    }

    public static Transform GetCutsceneBossFightControl()
    {
        return ThisTransform;
    }

    // Update is called once per frame
    void Update()
    {
        // Update runs before LateUpdate in a frame, so on the first frame this keeps the follow
        // camera off before the opening cutscene is set up.
        if (!firsttime)
        {
            Cam.GetComponent<HedgeCamera>().enabled = false;
        }


        // Fetched here because the first Update comes before the first LateUpdate, which also
        // assigns it.
        if (Player == null)
        {
            Player = PlayerBhysics.GetPlayerTranform();
        }

        // Keeps the skin object's active state in step with the player's, so hiding the player for
        // a cutscene hides the skin too.
        PlayerSkinObject.SetActive(Player.gameObject.activeSelf);

        // Requiring HedgeCamera to be enabled makes this run once per cutscene: the branch turns
        // the camera off, and only ResetGameplay turns it back on. Phase picks which boss to hide
        // and which win cutscene, camera pose and field of view to use; Phase 0 matches none.
        if (StartCutsceneWin && Cam.GetComponent<HedgeCamera>().enabled) //Pos Win
        {
            if (Phase == 1)
            {
                Freom_Sword01.SetActive(false);
                Player.gameObject.SetActive(false);
                Cam.GetComponent<HedgeCamera>().enabled = false;

                Cam.fieldOfView = Cut_01_Win_Fov;
                Cam.transform.position = Cut_01_Win_CamPos.position;
                Cam.transform.rotation = Cut_01_Win_CamPos.rotation;
                Cut_01_Win.SetActive(true);

                Win();
            }
            else
            if (Phase == 2)
            {
                Freom_Spear02.SetActive(false);
                Player.gameObject.SetActive(false);
                Cam.GetComponent<HedgeCamera>().enabled = false;

                Cam.fieldOfView = Cut_02_Win_Fov;
                Cam.transform.position = Cut_02_Win_CamPos.position;
                Cam.transform.rotation = Cut_02_Win_CamPos.rotation;
                Cut_02_Win.SetActive(true);

                Win();
            }
            else
            if (Phase == 3)
            {
                Freom_Punch03.SetActive(false);
                Player.gameObject.SetActive(false);
                Cam.GetComponent<HedgeCamera>().enabled = false;

                Cam.fieldOfView = Cut_03_Win_Fov;
                Cam.transform.position = Cut_03_Win_CamPos.position;
                Cam.transform.rotation = Cut_03_Win_CamPos.rotation;
                Cut_03_Win.SetActive(true);

                Win();
            }
        }

        // Runs after the win block, so if both flags are set in one frame, the win block has
        // already disabled HedgeCamera and this one is skipped.
        if (StartCutsceneFail && Cam.GetComponent<HedgeCamera>().enabled) //Pos Fail
        {
            if (Phase == 1)
            {
                Freom_Sword01.SetActive(false);
                Player.gameObject.SetActive(false);
                Cam.GetComponent<HedgeCamera>().enabled = false;

                Cam.fieldOfView = Cut_01_Fail_Fov;
                Cam.transform.position = Cut_01_Fail_CamPos.position;
                Cam.transform.rotation = Cut_01_Fail_CamPos.rotation;
                Cut_01_Fail.SetActive(true);

                Fail();
            }
            else
            if (Phase == 2)
            {
                Freom_Spear02.SetActive(false);
                Player.gameObject.SetActive(false);
                Cam.GetComponent<HedgeCamera>().enabled = false;

                Cam.fieldOfView = Cut_02_Fail_Fov;
                Cam.transform.position = Cut_02_Fail_CamPos.position;
                Cam.transform.rotation = Cut_02_Fail_CamPos.rotation;
                Cut_02_Fail.SetActive(true);

                Fail();
            }
            else
            if (Phase == 3)
            {
                Freom_Punch03.SetActive(false);
                Player.gameObject.SetActive(false);
                Cam.GetComponent<HedgeCamera>().enabled = false;

                Cam.fieldOfView = Cut_03_Fail_Fov;
                Cam.transform.position = Cut_03_Fail_CamPos.position;
                Cam.transform.rotation = Cut_03_Fail_CamPos.rotation;
                Cut_03_Fail.SetActive(true);

                Fail();
            }
        }


        // Each branch restores gameplay and hides the finished cutscene. It then re-activates a
        // boss, restarts its animator with Play(0, -1, 0), moves it to InitialFreomPos and points
        // BossTargetObject at that boss's target. A win raises Phase by one and a fail keeps it.
        // If no branch matches, EndCutscene stays set and MakeThemLookAt repeats each frame.
        if (EndCutscene)
        {
            MakeThemLookAt();
            // Phase 0 means the opening cutscene has just ended, so Freom_Sword01 starts the fight
            // as Phase 1.
            if (Phase == 0)
            {
                FadeOutObj.Play(0, -1, 0);
                ResetGameplay();
                Cut_Start.SetActive(false);
                Freom_Sword01.SetActive(true);
                Freom_Sword01.GetComponent<Animator>().Play(0, -1, 0);
                Freom_Sword01.transform.position = InitialFreomPos;
                BossFightBehaviourScript.BossTargetObject = Target_Sword.gameObject;

                Phase = 1;
                EndCutscene = false;
            }
            else
            if (Phase == 1 && StartCutsceneFail)
            {
                FadeOutObj.Play(0, -1, 0);
                StartCutsceneFail = false;
                ResetGameplay();
                Cut_01_Fail.SetActive(false);
                Freom_Sword01.SetActive(true);
                Freom_Sword01.GetComponent<Animator>().Play(0, -1, 0);
                Freom_Sword01.transform.position = InitialFreomPos;
                BossFightBehaviourScript.BossTargetObject = Target_Sword.gameObject;
                Phase = 1;
                EndCutscene = false;
            }
            else
            if (Phase == 1 && StartCutsceneWin)
            {
                FadeOutObj.Play(0, -1, 0);
                StartCutsceneWin = false;
                ResetGameplay();
                Cut_01_Win.SetActive(false);
                Freom_Spear02.SetActive(true);
                Freom_Spear02.GetComponent<Animator>().Play(0, -1, 0);
                Freom_Spear02.transform.position = InitialFreomPos;
                BossFightBehaviourScript.BossTargetObject = Target_Spear.gameObject;
                Phase = 2;
                EndCutscene = false;
            }
            else
            if (Phase == 2 && StartCutsceneFail)
            {
                FadeOutObj.Play(0, -1, 0);
                StartCutsceneFail = false;
                ResetGameplay();
                Cut_02_Fail.SetActive(false);
                Freom_Spear02.SetActive(true);
                Freom_Spear02.GetComponent<Animator>().Play(0, -1, 0);
                Freom_Spear02.transform.position = InitialFreomPos;
                BossFightBehaviourScript.BossTargetObject = Target_Spear.gameObject;
                Phase = 2;
                EndCutscene = false;
            }
            else
            if (Phase == 2 && StartCutsceneWin)
            {
                FadeOutObj.Play(0, -1, 0);
                StartCutsceneWin = false;
                ResetGameplay();
                Cut_02_Win.SetActive(false);
                Freom_Punch03.SetActive(true);
                Freom_Punch03.GetComponent<Animator>().Play(0, -1, 0);
                Freom_Punch03.transform.position = InitialFreomPos;
                BossFightBehaviourScript.BossTargetObject = Target_Punch.gameObject;
                Phase = 3;
                EndCutscene = false;
            }
            else
            if (Phase == 3 && StartCutsceneFail)
            {
                FadeOutObj.Play(0, -1, 0);
                StartCutsceneFail = false;
                ResetGameplay();
                Cut_03_Fail.SetActive(false);
                Freom_Punch03.SetActive(true);
                Freom_Punch03.GetComponent<Animator>().Play(0, -1, 0);
                Freom_Punch03.transform.position = InitialFreomPos;
                BossFightBehaviourScript.BossTargetObject = Target_Punch.gameObject;
                Phase = 3;
                EndCutscene = false;
            }
            else
            if (Phase == 3 && StartCutsceneWin)
            {
                // Final win: Phase stays 3 and no boss is re-activated, because Freom_Punch03 was
                // hidden when the win cutscene started.
                FadeOutObj.Play(0, -1, 0);

                StartCutsceneWin = false;
                ResetGameplay();
                Cut_03_Win.SetActive(false);
                Freom_Punch03.GetComponent<Animator>().Play(0, -1, 0);
                Freom_Punch03.transform.position = InitialFreomPos;
                BossFightBehaviourScript.BossTargetObject = Target_Punch.gameObject;
                Phase = 3;
                EndCutscene = false;
            }
        }
    }

    private void LateUpdate()
    {
        // Runs every frame, so any switch away from CharacterToForce outside a tour is undone on
        // the next LateUpdate.
        if (CharcterAnimatorChange.Character != CharacterToForce && ForceCharacter && !Tour.InTour)
        {
            CharManage.Switch(CharacterToForce);
        }
        if (!firsttime)
        {
            Player = PlayerBhysics.GetPlayerTranform();
            Player.GetComponent<HurtControl>().CutsceneInfo = this;
            Cam.GetComponent<HedgeCamera>().enabled = false;

            // ResetGameplay puts the player back at InitialPlayerPos, and the boss resets use
            // InitialFreomPos.
            InitialPlayerPos = Player.position;
            InitialFreomPos = Freom_Sword01.transform.position;

            InitialCutscene();
            firsttime = true;
        }
        // Clears the FadeOut image to fully transparent black every frame.
        FadeOut.color = new Color(0, 0, 0, 0);
        // If several cutscene objects were active, the first match in this chain sets the camera
        // pose. While any cutscene is active, the UI stays hidden and the camera is re-pinned to
        // its pose each frame.
        if (Cut_Start.activeSelf)//Start
        {
            ToggleUi(false);
            Cam.transform.position = Cut_Start_CamPos.position;
            Cam.transform.rotation = Cut_Start_CamPos.rotation;
        }
        else
        if (Cut_01_Fail.activeSelf)//Fail01
        {
            ToggleUi(false);
            Cam.transform.position = Cut_01_Fail_CamPos.position;
            Cam.transform.rotation = Cut_01_Fail_CamPos.rotation;
        }
        else
        if (Cut_01_Win.activeSelf)//End01
        {
            ToggleUi(false);
            Cam.transform.position = Cut_01_Win_CamPos.position;
            Cam.transform.rotation = Cut_01_Win_CamPos.rotation;
        }
        else
        if (Cut_02_Fail.activeSelf)//Fail02
        {
            ToggleUi(false);
            Cam.transform.position = Cut_02_Fail_CamPos.position;
            Cam.transform.rotation = Cut_02_Fail_CamPos.rotation;
        }
        else
        if (Cut_02_Win.activeSelf)//End02
        {
            ToggleUi(false);
            Cam.transform.position = Cut_02_Win_CamPos.position;
            Cam.transform.rotation = Cut_02_Win_CamPos.rotation;
        }
        else
        if (Cut_03_Fail.activeSelf)//Fail03
        {
            ToggleUi(false);
            Cam.transform.position = Cut_03_Fail_CamPos.position;
            Cam.transform.rotation = Cut_03_Fail_CamPos.rotation;
        }
        else
        if (Cut_03_Win.activeSelf)//End03
        {
            ToggleUi(false);
            Cam.transform.position = Cut_03_Win_CamPos.position;
            Cam.transform.rotation = Cut_03_Win_CamPos.rotation;
        }
        else
        {
            // UiObj[0] stands for the whole group: the UI is re-shown only when that first object
            // is hidden, and an empty array skips this.
            if (UiObj.Length > 0)
                if (!UiObj[0].activeSelf)
                    ToggleUi(true);
        }

    }

    /// <summary>
    /// Returns the player to InitialPlayerPos, shows it, re-enables the follow camera and restores
    /// InitialFov; re-enabling the camera also re-arms the win and fail checks in Update.
    /// </summary>
    void ResetGameplay()
    {
        Player.position = InitialPlayerPos;
        Player.gameObject.SetActive(true);
        Cam.GetComponent<HedgeCamera>().enabled = true;
        Cam.fieldOfView = InitialFov;
    }

    /// <summary>
    /// Opening cutscene: hides the player, takes the camera off follow mode, and sets the start
    /// pose and field of view.
    /// </summary>
    void InitialCutscene()
    {
        Player.gameObject.SetActive(false);
        Cam.GetComponent<HedgeCamera>().enabled = false;

        Cam.fieldOfView = Cut_Start_Fov;
        Cam.transform.position = Cut_Start_CamPos.position;
        Cam.transform.rotation = Cut_Start_CamPos.rotation;
        Cut_Start.SetActive(true);
    }

    /// <summary>
    /// Calls ChangeAction(0) on the player and refills all three bosses' HP to MaxHealth, so the
    /// next round starts from full health.
    /// </summary>
    void Win()
    {
        Player.GetComponent<ActionManager>().ChangeAction(0);
        Freom_Sword01.GetComponent<EnemyHealth>().HP = Freom_Sword01.GetComponent<EnemyHealth>().MaxHealth;
        Freom_Spear02.GetComponent<EnemyHealth>().HP = Freom_Spear02.GetComponent<EnemyHealth>().MaxHealth;
        Freom_Punch03.GetComponent<EnemyHealth>().HP = Freom_Punch03.GetComponent<EnemyHealth>().MaxHealth;
    }

    /// <summary>
    /// Same as Win, but also refills the player's static HP to PlayerMaxHp.
    /// </summary>
    void Fail()
    {
        PlayerHealthAndStats.PlayerHP = PlayerHealthAndStats.PlayerMaxHp;
        Player.GetComponent<ActionManager>().ChangeAction(0);
        Freom_Sword01.GetComponent<EnemyHealth>().HP = Freom_Sword01.GetComponent<EnemyHealth>().MaxHealth;
        Freom_Spear02.GetComponent<EnemyHealth>().HP = Freom_Spear02.GetComponent<EnemyHealth>().MaxHealth;
        Freom_Punch03.GetComponent<EnemyHealth>().HP = Freom_Punch03.GetComponent<EnemyHealth>().MaxHealth;
    }

    /// <summary>
    /// Turns all three bosses toward the player and sets the player's velocity horizontally toward
    /// the boss's start point. For example, player start (0,0,10) and boss start (0,0,0) give
    /// (0,0,-5). Zeroing y after normalizing shortens the vector when the two points differ in
    /// height, so the speed is at most 5.
    /// </summary>
    void MakeThemLookAt()
    {
        Freom_Sword01.GetComponent<EjBossPattern>().LookAtPlayer(1);
        Freom_Spear02.GetComponent<EjBossPattern>().LookAtPlayer(1);
        Freom_Punch03.GetComponent<EjBossPattern>().LookAtPlayer(1);

        var dir = (InitialPlayerPos - InitialFreomPos).normalized;
        dir.y = 0;

        PlayerBhysics.GetPlayerTranform().GetComponent<PlayerBhysics>().rigid.velocity = dir * -5;
    }

    /// <summary>
    /// Shared round counter: 0 during the opening cutscene, then 1 to 3 for Freom_Sword01,
    /// Freom_Spear02 and Freom_Punch03.
    /// </summary>
    public static int Phase = 0;
}
