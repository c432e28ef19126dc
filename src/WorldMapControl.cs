/*
 * Drives a stage-select map where a marker and the camera glide toward the selected point. Stick
 * or D-pad input steps the selection using per-point direction rules, and confirming either
 * launches the stage or opens its score menu. Start runs Load first, which reads per-save-slot
 * PlayerPrefs, shows only unlocked points and sets MaxIndex, the wrap limit used by ClampIndex.
 * Each Update polls input through Inp; once go is set, it runs SetStage a single time and then
 * StartStage every frame until a scene loads. Disabling the component pauses all of this while the
 * extras menu or a back transition is shown.
 */
using UnityEngine;
using System.Collections;
using Rewired;
using TMPro;
using UnityEngine.UI;


public class WorldMapControl : MonoBehaviour
{

    /// <summary>
    /// Latch that allows one selection step per stick or D-pad push. Inp sets it on a move and
    /// clears it only when every direction is back near centre.
    /// </summary>
    bool OneInp = false;

    [HeaderAttribute("Transforms")]
    public Transform Cam;//Camera
    public Transform Fark;

    Player Rewinp;
    public Animator FarkIconAnim;

    public Transform[] Points;
    /// <summary>
    /// Static, so the index of the stage being launched survives the scene load. StartStage writes
    /// it just before loading.
    /// </summary>
    public static int ThisStageOnMap = 0;
    public static int NextStageOnMap = 0;
    /// <summary>
    /// Position of the selected map point in Points. ClampIndex keeps it between 0 and MaxIndex,
    /// wrapping rather than stopping at either end.
    /// </summary>
    public int Index;

    [HeaderAttribute("StageUi")]
    public Transform UI;
    public TextMeshPro StageNameObject;
    /// <summary>
    /// Display names indexed in step with Points. ChangeText reads LevelName[Index], so there must
    /// be an entry for every point.
    /// </summary>
    public string[] LevelName;
    public Animator CamAnimator;

    [HeaderAttribute("Audio")]
    public AudioSource MoveFark;
    public AudioSource ClickStage;
    public AudioSource BackStage;
    public AudioSource StageStart;
    public AudioSource StartScene;

    [HeaderAttribute("Music")]
    public AudioSource MusicSource;
    public AudioClip MusicIntro;
    public AudioClip MusicLoop;
    /// <summary>
    /// Working volume copied from MusicSource at start. StartStage lowers it and Update writes it
    /// back to the source every frame, which produces the fade.
    /// </summary>
    float musicvol;

    public float CamMoveSpeed = 1f;

    public float FarkMoveSpeed = .5f;

    [HeaderAttribute("Misc")]
    public GameObject[] ElementsToDisable;

    [HeaderAttribute("StageName")]
    public GameProgressVariables Game;
    /// <summary>
    /// Each stage's array supplies two strings, [0] and [1], which SetStage copies into Game's left
    /// and right name fields, so each array needs at least two entries.
    /// </summary>
    public string[] NAME00FM,
    NAME01FMD,
    BOSS01RYNO,
    NAME02HIGHWAY,
    NAME03PLANT,
    BOSS02BIRD,
    NAME04FLOR,
    NAME05CASTELA,
    BOSS03FLOAT,
    NAME06SHAN,
    NAME07TECHNO,
    BOSS04EJ,
    BOSS05DOUBLE,
    NAME08TERMINAL,
    NAME09SCARIA,
    NAME10TOWER,
    BOSS06FLINT,
    NAME11STRIPE,
    NAME12FLEET,
    BOSS07ASTRA,
    NAME13APOCA,
    BOSS08FREOM,
    BOSS09FINAL;

    [HeaderAttribute("ZoneIndexes")]
    public string[] LevelIndexes;
    public string[] LevelIndexesNoCut;
    /// <summary>
    /// Per-point flag that SetStage copies to Game.IsCutscene. When cutscenes are forced, it also
    /// decides how StartStage loads the scene.
    /// </summary>
    public bool[] HasCutscene;

    /// <summary>
    /// Per-point direction rules for Inp: DirNext[Index] names the input that steps forward from
    /// that point and DirBack[Index] the one that steps back. Both arrays therefore need an entry
    /// for every reachable index.
    /// </summary>
    public MapInputDirection[] DirNext,
        DirBack;

    /// <summary>
    /// Seconds since the stage was chosen; StartStage loads the scene once this passes 1.2.
    /// </summary>
    float count = 0;
    [HideInInspector]
    public bool go = false;
    /// <summary>
    /// Guards the one-time setup in Update's go branch; StartStage sets it on its first call.
    /// </summary>
    bool funcstarted = false;
    /// <summary>
    /// Seconds spent in normal input mode; a confirm press within the first 0.15 s is ignored.
    /// </summary>
    float scripttimer = 0f;

    public StageScore Score;

    [HeaderAttribute("ExtrasMenu")]
    public GameObject ExtrasMenu;
    public Button ExtraMainButton;
    public Text GallText,TourText,StatsText;
    public AudioSource LockedSource;
    int ExtraMenuToGo;
    bool GoToExtra;
    float t = 0;

    [HeaderAttribute("NewStageUnlocked")]
    public float ReunlockTime = 3f;

    [HeaderAttribute("MiscFix")]
    public string FirstStageName = "[Stage01_NEW_FM - City]";
    public int FirstStageIndex = 7;
    /// <summary>
    /// Seconds elapsed in the new-stage reveal; once this passes ReunlockTime, the selection jumps
    /// to MaxIndex.
    /// </summary>
    float stgc = 0f;
    /// <summary>
    /// Set by Load when the save flags a freshly unlocked stage. While true, Update only eases the
    /// marker and ignores input.
    /// </summary>
    bool newStage = false;
    /// <summary>
    /// Number of unlocked points minus one, used as the highest selectable index. For unlocked =
    /// [true, true, false] it is 1.
    /// </summary>
    int MaxIndex;

    int newstageUnlocked;

    /// <summary>
    /// Set by SetFakeInputs to -1 while the Dash axis is past 0.2, 1 while Special is, and 0
    /// otherwise.
    /// </summary>
    public float TriggerAxis { get; set; }

    #region Inputs

    /// <summary>
    /// Seconds the positive trigger has been held, used by SetFakeInputs to make L_Trig_Tap true
    /// for one frame only.
    /// </summary>
    public float L_trigCount { get; set; }

    public float R_trigCount { get; set; }

    public bool A_Tap { get; set; }

    public bool A { get; set; }

    public bool B_Tap { get; set; }

    public bool B { get; set; }

    public bool X_Tap { get; set; }

    public bool X { get; set; }

    public bool Y_Tap { get; set; }

    public bool Y { get; set; }

    public bool R1_Tap { get; set; }

    public bool R1 { get; set; }

    public bool L1_Tap { get; set; }

    public bool L1 { get; set; }

    public bool R_Trig_Tap { get; set; }

    public bool L_Trig_Tap { get; set; }
    #endregion

    void Start()
    {
        // Load has to run before ChangeText, because the ClampIndex call inside ChangeText uses
        // the MaxIndex that Load computes.
        Load();
        ChangeText();

        //Set to false
        Tour.InTour = false;
        CharcterAnimatorChange.Character = 0;
        PlayTime.SaveTime();

        //Music
        MusicSource.clip = MusicIntro;
        // The intro clip plays first; the coroutine waits for its length and then swaps in the
        // loop clip on the same source.
        MusicSource.Play();
        StartCoroutine(PlaySampleWithDelay(MusicLoop, MusicIntro, MusicSource));
        // Captured once here as the starting level for the fade in StartStage.
        musicvol = MusicSource.volume;
        // Every input read in this class goes through Rewired player 0.
        Rewinp = ReInput.players.GetPlayer(0);
        // Gives the slot a stored false GameBeat flag on first visit, so the extras menu reads a
        // definite value.
        if (!PlayerPrefs.HasKey("GameBeat" + SaveSlot.Slot))
        {
            PlayerPrefsX.SetBool("GameBeat" + SaveSlot.Slot, false);
        }
    }

    /// <summary>
    /// Sends the player straight to FirstStageName and disables the map when the slot has no
    /// StagesBeaten record or its first entry is false.
    /// </summary>
    void InitialCheck()
    {
        if (!PlayerPrefs.HasKey("StagesBeaten" + SaveSlot.Slot))
        {
            // SetStage still fills Game's name fields and LevelToLoad from the current Index
            // before the direct load by name.
            SetStage();
            SceneController.LoadSceneViaName(FirstStageName);
            this.enabled = false;
            return;
        }
        else
        {
            if (!PlayerPrefsX.GetBoolArray("StagesBeaten" + SaveSlot.Slot)[0])
            {
                SetStage();
                SceneController.LoadSceneViaName(FirstStageName);
                this.enabled = false;
                return;
            }
        }
    }

    void Load()
    {
        // Starting at -1 makes the unlocked count below come out as count minus one.
        MaxIndex = -1;

        //First time startup
        if (!PlayerPrefs.HasKey("StagesUnlocked" + SaveSlot.Slot))
        {
          
           // Only index 0 starts unlocked, so the count below makes MaxIndex 0 and the first point
           // the only choice.
           bool[]  unlocked = new bool[Points.Length];
            unlocked[0] = true;

            PlayerPrefsX.SetBoolArray("StagesUnlocked" + SaveSlot.Slot, unlocked);

        }


        // Score is loaded here, before Update reads Score.StageBeaten.
        Score.Load();

        //Locked Stages
        if (PlayerPrefs.HasKey("StagesUnlocked" + SaveSlot.Slot))
        {
            // A stored flag of 1 starts the new-stage reveal. The flag is reset to 0 straight away
            // and saved below, so the reveal plays on one map load only.
            if (PlayerPrefs.GetInt("NewStageUnlocked" + SaveSlot.Slot) == 1)
            {
                newStage = true;
                FarkIconAnim.SetTrigger("New");
            }
            PlayerPrefs.SetInt("NewStageUnlocked" + SaveSlot.Slot, 0);
            // The stored array must be at least as long as Points, or the loop below indexes past
            // its end.
            bool[] unlocked = PlayerPrefsX.GetBoolArray("StagesUnlocked" + SaveSlot.Slot);
            for (int i = 0; i < Points.Length; i++)
            {          

                if(unlocked[i])
                {
                    MaxIndex++;
                }
                // Locked points are hidden but keep their slot in Points, so indices stay aligned
                // with the other per-point arrays.
                Points[i].gameObject.SetActive(unlocked[i]);
            }

            //return to last level played
            if (PlayerPrefs.HasKey("StageJustPlayed" + SaveSlot.Slot))
            {
                // ChangeText then clamps this saved value, so one above MaxIndex becomes 0.
                Index = PlayerPrefs.GetInt("StageJustPlayed" + SaveSlot.Slot);
                MoveFark.Play();
                ChangeText();
            }
        }
        // Persists the reset NewStageUnlocked flag and any first-time unlock array.
        PlayerPrefs.Save();
    }

    void Update()
    {
        if (!newStage)
        {
            #region Timers

            t += Time.deltaTime;
            scripttimer += Time.deltaTime;
            #endregion

            #region StageCheck
            // The tap flags were filled by Inp on the previous frame, because Inp runs later in
            // this method. A JesterDash press in the same frame blocks the confirm, and an
            // unbeaten stage launches in normal mode.
            if (A_Tap && (scripttimer > .15f) && !Score.StageBeaten[Index] && !go && !Rewinp.GetButtonDown("JesterDash"))
            {
                StageScore.TimeAttackMode = false;
                go = true;
            }

            // A stage already beaten opens Score's menu instead of launching.
            if (A_Tap && (scripttimer > .15f) && Score.StageBeaten[Index] && !go && !Rewinp.GetButtonDown("JesterDash"))
            {
                Score.OpenMenu();
            }

            // Cancel plays the camera's Back animation and disables this component, so Update
            // stops running until something re-enables it.
            if (B_Tap && !go)
            {
                CamAnimator.SetTrigger("Back");
                this.enabled = false;
            }
            #endregion

            #region Move or Start Stage
            // Movement is read only while no stage has been chosen; once go is set, the selection
            // is frozen.
            if (!go)
            {
                Inp();
            }
            else
            {
                if (!funcstarted)//Function gets called once
                {
                    // SetStage writes the chosen stage into Game and SceneController before the
                    // listed elements are hidden and the Go camera animation starts.
                    SetStage();
                    ElementsControl(false);

                    CamAnimator.SetTrigger("Go");
                    ClickStage.Play();
                }
                // Runs every frame after go, advancing the timer that eventually loads the scene.
                StartStage();
            }
            #endregion

            // Marker and camera easing and index clamping run every frame, whether or not a stage
            // was chosen.
            FarkPos();
            ClampIndex();

            //Music Fader
            MusicSource.volume = musicvol;

            //Extra Options
            if (Y_Tap || Rewinp.GetButtonDown("Start"))
            {
                // The extras menu opens only when no stage is launching and the menu is not
                // already showing. ToggleExtrasMenu also disables the map.
                if (!go && !ExtrasMenu.activeSelf)
                {
                    ToggleExtrasMenu();

                    // Selecting the button gives the UI event system a current selection, and the
                    // trigger plays its highlight animation at once.
                    ExtraMainButton.Select();
                    ExtraMainButton.GetComponent<Animator>().SetTrigger("Highlighted");
                    this.enabled = false;

                }
            }
        }
        else
        {
            // New-stage reveal: the marker keeps easing for ReunlockTime seconds (3 by default),
            // then the selection jumps to MaxIndex and normal input resumes.
            stgc += Time.deltaTime;
            FarkPos();
            if (stgc > ReunlockTime)
            {
                Index = MaxIndex;
                newStage = false;
                stgc = 0f;
                MoveFark.Play();
                ChangeText();
                FarkPos();

            }
            if (Index < 0)
            {
                Index = MaxIndex;
            }
        }
    }

    public void FarkPos()
    {
        // Each frame the marker covers a fraction Time.deltaTime * FarkMoveSpeed of the remaining
        // gap and keeps its own z. At 60 fps and speed 0.5, that fraction is about 0.0083, so the
        // motion slows as it nears the point.
        Vector3 MoveToward = new Vector3(Points[Index].position.x, Points[Index].position.y, Fark.position.z);
        Fark.position = Vector3.Lerp(Fark.position, MoveToward, Time.deltaTime * FarkMoveSpeed);

        // The camera follows the marker's x and y the same way using CamMoveSpeed, keeping its own
        // z.
        Vector3 CamFinalPos = new Vector3(Fark.position.x, Fark.position.y, Cam.position.z);
        Cam.position = Vector3.Lerp(Cam.position, CamFinalPos, Time.deltaTime * CamMoveSpeed);
    }

    void ChangeText()
    {
        ClampIndex();
        // The bound is Points.Length, so LevelName must be at least that long.
        if (Index >= 0 && Index < Points.Length)
        {
            StageNameObject.text = LevelName[Index];
            // Rebuilds the text mesh at once so the new name shows this frame.
            StageNameObject.ForceMeshUpdate();
        }
    }

    /// <summary>
    /// Wraps at the ends: with MaxIndex = 4, an Index of 5 becomes 0 and -1 becomes 4. The final
    /// Clamp then pins the result into 0..MaxIndex.
    /// </summary>
    void ClampIndex()
    {
        if(Index<0)
        {
            Index = MaxIndex;
        }
        if (Index > MaxIndex)
        {
            Index = 0;
        }
        Index = Mathf.Clamp(Index, 0, MaxIndex);
    }

    /// <summary>
    /// Steps the selection by one per push, following the current point's DirNext and DirBack
    /// rules. The else-if chain allows one step per frame and checks forward rules before back
    /// rules.
    /// </summary>
    void Inp()
    {
        SetFakeInputs();

        float x = Rewinp.GetAxisRaw("LeftAnalogX");
        float y = Rewinp.GetAxisRaw("LeftAnalogY");

        // D-pad presses override the analog stick on each axis; left beats right and down beats up
        // when both are held.
        if (Rewinp.GetButton("D_left"))
        {
            x = -1;
        }
        else if (Rewinp.GetButton("D_right"))
        {
            x = 1;
        }

        if (Rewinp.GetButton("D_down"))
        {
            y = -1;
        }
        else if (Rewinp.GetButton("D_up"))
        {
            y = 1;
        }



        // Right rule: pushing right past 0.5 steps forward.
        if ((DirNext[Index] == MapInputDirection.Right) && (x > .5f) && (!OneInp))
        {
            MoveFark.Play();
            // Index may pass MaxIndex here; ChangeText wraps it back to 0.
            Index++;
            OneInp = true;
            ChangeText();
        }
        else if ((DirNext[Index] == MapInputDirection.UpDown) && (y > .5f) && (!OneInp))
        {
            MoveFark.Play();
            Index++;
            OneInp = true;
            ChangeText();
        }
        else if ((DirNext[Index] == MapInputDirection.RightLeft) && (x > .5f) && (!OneInp))
        {
            MoveFark.Play();
            // RightLeft reverses the usual sense, so pushing right from this point steps back to
            // the previous index.
            Index--;
            OneInp = true;
            ChangeText();
        }

        else if ((DirBack[Index] == MapInputDirection.Right) && (x < -.5f) && (!OneInp))
        {
            MoveFark.Play();
            Index--;
            OneInp = true;
            ChangeText();
        }
        else if ((DirBack[Index] == MapInputDirection.UpDown) && (y < -.5f) && (!OneInp))
        {
            MoveFark.Play();
            Index--;
            OneInp = true;
            ChangeText();
        }
        else if ((DirBack[Index] == MapInputDirection.RightLeft) && (x < -.5f) && (!OneInp))
        {
            MoveFark.Play();
            // Mirror case: for a RightLeft back rule, pushing left steps forward.
            Index++;
            OneInp = true;
            ChangeText();
        }

        else if ((x < .2f && x > -.2f) && (y < .2f && y > -.2f) && ((!Rewinp.GetButton("D_left"))) && ((!Rewinp.GetButton("D_right"))) && ((!Rewinp.GetButton("D_up"))) && ((!Rewinp.GetButton("D_down"))))

        {
            // The latch clears only when both axes are inside ±0.2 and no D-pad direction is held.
            // The gap between 0.2 and the 0.5 move threshold keeps a stick resting near the edge
            // from stepping repeatedly.
            OneInp = false;
        }
    }

    /// <summary>
    /// Copies the chosen stage's two name strings into Game's left and right fields, sets
    /// SceneController.LevelToLoad and Game.IsCutscene, then calls Game.SetVariables.
    /// </summary>
    void SetStage()
    {
        // The down field is overwritten with a single space on every call.
        Game.NextLevelNameDown_A = " ";

        string[] indexUsed;
        // StartStage makes the same choice of scene list from Score.forceCutscene.
        if (Score.forceCutscene)
        {
            indexUsed = LevelIndexes;
        }
        else
        {
            indexUsed = LevelIndexesNoCut;
        }

        // Cases cover indices 0 through 22. Any other Index sets no names or scene and goes
        // straight to SetVariables.
        switch (Index)
        {
            case 0:
                Game.NextLevelNameLeft_A = NAME00FM[0];
                Game.NextLevelNameRight_A = NAME00FM[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 1:
                Game.NextLevelNameLeft_A = NAME01FMD[0];
                Game.NextLevelNameRight_A = NAME01FMD[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 2:
                Game.NextLevelNameLeft_A = BOSS01RYNO[0];
                Game.NextLevelNameRight_A = BOSS01RYNO[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 3:
                Game.NextLevelNameLeft_A = NAME02HIGHWAY[0];
                Game.NextLevelNameRight_A = NAME02HIGHWAY[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 4:
                Game.NextLevelNameLeft_A = NAME03PLANT[0];
                Game.NextLevelNameRight_A = NAME03PLANT[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 5:
                Game.NextLevelNameLeft_A = BOSS02BIRD[0];
                Game.NextLevelNameRight_A = BOSS02BIRD[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 6:
                Game.NextLevelNameLeft_A = NAME04FLOR[0];
                Game.NextLevelNameRight_A = NAME04FLOR[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 7:
                Game.NextLevelNameLeft_A = NAME05CASTELA[0];
                Game.NextLevelNameRight_A = NAME05CASTELA[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 8:
                Game.NextLevelNameLeft_A = BOSS03FLOAT[0];
                Game.NextLevelNameRight_A = BOSS03FLOAT[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 9:
                Game.NextLevelNameLeft_A = NAME06SHAN[0];
                Game.NextLevelNameRight_A = NAME06SHAN[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 10:
                Game.NextLevelNameLeft_A = NAME07TECHNO[0];
                Game.NextLevelNameRight_A = NAME07TECHNO[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 11:
                Game.NextLevelNameLeft_A = BOSS04EJ[0];
                Game.NextLevelNameRight_A = BOSS04EJ[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 12:
                Game.NextLevelNameLeft_A = BOSS05DOUBLE[0];
                Game.NextLevelNameRight_A = BOSS05DOUBLE[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 13:
                Game.NextLevelNameLeft_A = NAME08TERMINAL[0];
                Game.NextLevelNameRight_A = NAME08TERMINAL[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 14:
                Game.NextLevelNameLeft_A = NAME09SCARIA[0];
                Game.NextLevelNameRight_A = NAME09SCARIA[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 15:
                Game.NextLevelNameLeft_A = NAME10TOWER[0];
                Game.NextLevelNameRight_A = NAME10TOWER[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 16:
                Game.NextLevelNameLeft_A = BOSS06FLINT[0];
                Game.NextLevelNameRight_A = BOSS06FLINT[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 17:
                Game.NextLevelNameLeft_A = NAME11STRIPE[0];
                Game.NextLevelNameRight_A = NAME11STRIPE[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 18:
                Game.NextLevelNameLeft_A = NAME12FLEET[0];
                Game.NextLevelNameRight_A = NAME12FLEET[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 19:
                Game.NextLevelNameLeft_A = BOSS07ASTRA[0];
                Game.NextLevelNameRight_A = BOSS07ASTRA[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 20:
                Game.NextLevelNameLeft_A = NAME13APOCA[0];
                Game.NextLevelNameRight_A = NAME13APOCA[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 21:
                Game.NextLevelNameLeft_A = BOSS08FREOM[0];
                Game.NextLevelNameRight_A = BOSS08FREOM[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;

            case 22:
                Game.NextLevelNameLeft_A = BOSS09FINAL[0];
                Game.NextLevelNameRight_A = BOSS09FINAL[1];
                SceneController.LevelToLoad = indexUsed[Index];
                Game.IsCutscene = HasCutscene[Index];
                break;
        }

        Game.SetVariables();
    }

    void StartStage()
    {
        // Called every frame after go. Music volume drops by 1.2 per second, so from a volume of 1
        // it reaches 0 after about 0.83 s, before the 1.2 s load point.
        count += Time.deltaTime;
        funcstarted = true;

        musicvol -= (Time.deltaTime * 1.2f);

        string indexUsed;
        if (Score.forceCutscene)
        {
            indexUsed = LevelIndexes[Index];
        }
        else
        {
            indexUsed = LevelIndexesNoCut[Index];
        }

        if (count > 1.2f)
        {
            // Recorded in the static field just before the load request.
            ThisStageOnMap = Index;

            if (Score.forceCutscene)
            {
                // With cutscenes forced, a stage that has a cutscene loads its scene by name and
                // one without goes through LoadStageLoading. Without forcing, the no-cut scene
                // goes through LoadStageLoading.
                if (!HasCutscene[Index])
                {
                    Debug.Log("Went to stage (with loading):" + indexUsed);
                    SceneController.LoadStageLoading(indexUsed);
                }
                else
                {
                    Debug.Log("Went to stage (no loading):" + indexUsed);
                    SceneController.LoadSceneViaName(indexUsed);
                }
            }
            else
            {
                Debug.Log("Went to stage (with loading) (no cut):" + indexUsed);
                SceneController.LoadStageLoading(indexUsed);
            }
        }
    }

    /// <summary>
    /// Maps Rewired actions to pad-style properties: held states from GetButton, taps from
    /// GetButtonDown, and one-frame trigger taps built from the Dash and Special axes.
    /// </summary>
    void SetFakeInputs()
    {
        A_Tap = false;
        B_Tap = false;
        X_Tap = false;
        Y_Tap = false;

        R1_Tap = false;
        L1_Tap = false;

        float Trig = 0;
        // Dash is checked first, so it wins when both axes are past 0.2.
        if (Rewinp.GetAxis("Dash") > .2f)
        {
            Trig = -1;
        }
        else if (Rewinp.GetAxis("Special") > .2f)
        {
            Trig = 1;
        }
        TriggerAxis = Trig;

        A = Rewinp.GetButton("Jump");
        B = Rewinp.GetButton("JesterDash");
        X = Rewinp.GetButton("AttackLight");
        Y = Rewinp.GetButton("AttackHeavy");

        R1 = Rewinp.GetButton("LockOn");
        L1 = Rewinp.GetButton("Parry");

        // A trigger tap lasts one frame. The first held frame adds deltaTime (say 0.016), which is
        // under 0.1, so the tap fires and the count jumps to 0.2. The next frame it is 0.216 and
        // the tap is false until release resets the count.
        if (TriggerAxis != 0)
        {
            // A positive axis (Special) drives the L_ pair and a negative one (Dash) drives the R_
            // pair.
            if (TriggerAxis > 0)
            {
                L_trigCount += Time.deltaTime;
                if (L_trigCount < .1f)
                {
                    L_Trig_Tap = true;
                    L_trigCount = .2f;
                }
                else
                {
                    L_Trig_Tap = false;
                }
            }
            if (TriggerAxis < 0)
            {
                R_trigCount += Time.deltaTime;
                if (R_trigCount < .1f)
                {
                    R_Trig_Tap = true;
                    R_trigCount = .2f;
                }
                else
                {
                    R_Trig_Tap = false;
                }
            }
        }
        else
        {
            // Releasing both axes rearms both tap detectors.
            R_trigCount = 0;
            L_trigCount = 0;
            R_Trig_Tap = false;
            L_Trig_Tap = false;
        }




        // Tap flags come from this frame's GetButtonDown, so each is true only on the frame the
        // button went down.
        A_Tap = Rewinp.GetButtonDown("Jump");
        B_Tap = Rewinp.GetButtonDown("JesterDash");
        X_Tap = Rewinp.GetButtonDown("AttackLight");
        Y_Tap = Rewinp.GetButtonDown("AttackHeavy");

        R1_Tap = Rewinp.GetButtonDown("LockOn");
        L1_Tap = Rewinp.GetButtonDown("Parry");
    }

    /// <summary>
    /// Opening the menu disables the map and closing it re-enables it, so this toggle keeps the two
    /// opposite.
    /// </summary>
    public void ToggleExtrasMenu()
    {
        if(ExtrasMenu.activeSelf)
        {
            ExtrasMenu.SetActive(false);
            this.enabled = true;
        }
        else
        {
            ExtrasMenu.SetActive(true);
            this.enabled = false;
        }

        // Without the slot's GameBeat flag, all three extra entries are labelled LOCKED on every
        // toggle.
        if(!PlayerPrefsX.GetBool("GameBeat" + SaveSlot.Slot))
        {
            GallText.text = "LOCKED";
            TourText.text = "LOCKED";
            StatsText.text = "LOCKED";
        }
    }

    /// <summary>
    /// type 0 always sets the Back_Shop trigger and closes the menu. Types 1 to 3 set Back_Gall,
    /// Back_Tour or Back_Stats only once GameBeat is set; otherwise they play the locked sound and
    /// leave the menu open.
    /// </summary>
    public void GoToExtraMenu(int type)
    {
        if(type==0)
        {
            CamAnimator.SetTrigger("Back_Shop");
        }

        if(PlayerPrefsX.GetBool("GameBeat" + SaveSlot.Slot))
        {
            ExtrasMenu.SetActive(false);
            this.enabled = false;

            if (type == 1)
            {
                CamAnimator.SetTrigger("Back_Gall");
            }
            if (type == 2)
            {
                CamAnimator.SetTrigger("Back_Tour");
            }
            if (type == 3)
            {
                CamAnimator.SetTrigger("Back_Stats");
            }
        }
        else
        {
            if(type > 0)
            {
                LockedSource.Play();
            }
            else
            {
                // On a slot without GameBeat, type 0 still closes the menu and disables the map,
                // as the GameBeat path does.
                ExtrasMenu.SetActive(false);
                this.enabled = false;
            }

        }
        
    }

    /// <summary>
    /// Sets every listed object active or inactive together; Update passes false when a stage
    /// launch begins.
    /// </summary>
    public void ElementsControl(bool on)
    {
        for(int i = 0;i < ElementsToDisable.Length;i++)
        {
            ElementsToDisable[i].SetActive(on);
        }
    }

    /// <summary>
    /// Waits the intro's length in scaled time, then swaps in the loop clip and plays it. While
    /// Time.timeScale is 0 the wait does not advance.
    /// </summary>
    public IEnumerator PlaySampleWithDelay(AudioClip clip, AudioClip intro, AudioSource source)
    {
        yield return new WaitForSeconds(intro.length);
        source.clip = clip;
        source.Play();
    }
}
