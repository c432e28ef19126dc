/*
 * Drives the world-map stage menu: Load reads per-save-slot progress from PlayerPrefs into arrays
 * indexed by stage, and SetMenu renders the entry for WorldMap.Index as medal icons, target times
 * and scores, and personal bests. OpenMenu and CloseMenu hand input back and forth with
 * WorldMapControl by toggling its enabled flag, and Update closes the menu on the dash button or a
 * B tap from the map. GoToStage sets the static TimeAttackMode and forceCutscene, then tells the
 * map to go. Load must run before SetMenu, because SetMenu indexes the arrays Load fills.
 */
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StageScore : MonoBehaviour
{
    public GameObject StageMenu;
    public Button StageMenuInitialButton;
    public WorldMapControl WorldMap;
    /// <summary>
    /// When set, Start loads the save data and disables this component, so Update never runs and
    /// the menu is never driven from here.
    /// </summary>
    public bool OnlySet;
    public Text StageName;

    /// <summary>
    /// Each per-stage array below is indexed by WorldMap.Index and is replaced wholesale by Load.
    /// </summary>
    [HideInInspector]
    public bool[] StageBeaten;
    /// <summary>
    /// The target arrays are filled in the Inspector and also indexed by WorldMap.Index; a score
    /// target of exactly 99 means the stage has no score medal.
    /// </summary>
    [Header("Target Scores/Speed")]
    //Pretty medal Stuffs
    public float[] SpeedTargetGold;
    public float[] SpeedTargetDia;

    public float[] ScoreTargetGold;
    public float[] ScoreTargetDia;

    public Text SpeedTimeForGoldText;
    public Text SpeedTimeForDiaText;

    [HideInInspector]
    public bool[] SpeedGoldGot;
    [HideInInspector]
    public bool[] SpeedDiaGot;

    [HideInInspector]
    public bool[] ScoreGotGold;
    [HideInInspector]
    public bool[] ScoreDiaGot;

    [Header("Rest Of The Menu")]
    public Text ScoreForGoldText;
    public Text ScoreForDiaText;

    public GameObject GoldSpeedMedalIcon;
    public GameObject GoldSpeedMedalGotIcon;

    public GameObject DiaSpeedMedalIcon;
    public GameObject DiaSpeedMedalGotIcon;

    public GameObject GoldScoreMedalIcon;
    public GameObject GoldScoreMedalGotIcon;

    public GameObject DiaScoreMedalIcon;
    public GameObject DiaScoreMedalGotIcon;

    //End of medal stuff
    [HideInInspector]
    public float[] SpeedPersonalBest;
    public Text SpeedPersonalBestText;

    [HideInInspector]
    public float[] ScorePersonalBest;
    public Text ScorePersonalBestText;

    /// <summary>
    /// Static so the loaded stage can read the mode: true when GoToStage was called without a
    /// cutscene.
    /// </summary>
    public static bool TimeAttackMode = false;
    /// <summary>
    /// Set by SetMenu from the score targets of the selected stage.
    /// </summary>
    public static bool NoScore = false;

    Rewired.Player Rewimp;

    /// <summary>
    /// Records the cutscene argument of the last GoToStage call.
    /// </summary>
    [HideInInspector]
    public bool forceCutscene = true;

    // Use this for initialization
    void Start()
    {
        // Player 0 is the only input source read here.
        Rewimp = ReInput.players.GetPlayer(0);
        if (OnlySet)
        {
            Load();
            this.enabled = false;
        }
    }

    public void Load()
    {
        NoScore = false;

        // These fresh arrays are overwritten further down by the ones read for SaveSlot.Slot.
        StageBeaten = new bool[33];

        SpeedPersonalBest = new float[33];
        ScorePersonalBest = new float[33];

        //Medal checks;
        SpeedGoldGot = new bool[33];
        SpeedDiaGot = new bool[33];

        ScoreGotGold = new bool[33];
        ScoreDiaGot = new bool[33];

        TimeAttackMode = false;


        //Create save if not existent
        for (int i = 0; i < 22; i++)
        {
            // Creates every missing key for save slots 0 to 21, each holding a 55-entry array of
            // false or 0, so the reads below always find an array.
            if (!PlayerPrefs.HasKey("StagesBeaten" + i))
            {
                bool[] StagesSet = new bool[55];
                PlayerPrefsX.SetBoolArray("StagesBeaten" + i, StagesSet);
            }
            if (!PlayerPrefs.HasKey("SpeedPersonalBest" + i))
            {
                float[] SpeedSet = new float[55];
                PlayerPrefsX.SetFloatArray("SpeedPersonalBest" + i, SpeedSet);
            }
            if (!PlayerPrefs.HasKey("ScorePersonalBest" + i))
            {
                float[] ScoreSet = new float[55];
                PlayerPrefsX.SetFloatArray("ScorePersonalBest" + i, ScoreSet);
            }
            if (!PlayerPrefs.HasKey("SpeedGotGold" + i))
            {
                bool[] MedalSet = new bool[55];
                PlayerPrefsX.SetBoolArray("SpeedGotGold" + i, MedalSet);
            }
            if (!PlayerPrefs.HasKey("SpeedDiaGot" + i))
            {
                bool[] MedalSet = new bool[55];
                PlayerPrefsX.SetBoolArray("SpeedDiaGot" + i, MedalSet);
            }
            if (!PlayerPrefs.HasKey("ScoreGotGold" + i))
            {
                bool[] MedalSet = new bool[55];
                PlayerPrefsX.SetBoolArray("ScoreGotGold" + i, MedalSet);
            }
            if (!PlayerPrefs.HasKey("ScoreDiaGot" + i))
            {
                bool[] MedalSet = new bool[55];
                PlayerPrefsX.SetBoolArray("ScoreDiaGot" + i, MedalSet);
            }
        }
        //Get Save from Data
        StageBeaten = PlayerPrefsX.GetBoolArray("StagesBeaten" + SaveSlot.Slot);

        // Only the current SaveSlot.Slot is read; the other slots stay in PlayerPrefs untouched.
        SpeedPersonalBest = PlayerPrefsX.GetFloatArray("SpeedPersonalBest" + SaveSlot.Slot);
        ScorePersonalBest = PlayerPrefsX.GetFloatArray("ScorePersonalBest" + SaveSlot.Slot);

        SpeedGoldGot = PlayerPrefsX.GetBoolArray("SpeedGotGold" + SaveSlot.Slot);
        SpeedDiaGot = PlayerPrefsX.GetBoolArray("SpeedDiaGot" + SaveSlot.Slot);

        ScoreGotGold = PlayerPrefsX.GetBoolArray("ScoreGotGold" + SaveSlot.Slot);
        ScoreDiaGot = PlayerPrefsX.GetBoolArray("ScoreDiaGot" + SaveSlot.Slot);

        //Store target scores and times
        for (int i = 0; i < 22; i++)
        {
            // The Inspector targets are written under the key of every slot 0 to 21, so each slot
            // holds the same copy on every Load.
            PlayerPrefsX.SetFloatArray("SpeedTargetGold" + i, SpeedTargetGold);
            PlayerPrefsX.SetFloatArray("SpeedTargetDia" + i, SpeedTargetDia);

            PlayerPrefsX.SetFloatArray("ScoreTargetGold" + i, ScoreTargetGold);
            PlayerPrefsX.SetFloatArray("ScoreTargetDia" + i, ScoreTargetDia);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Either the dash button or a B tap from the world map closes the menu.
        if (StageMenu.activeSelf && Rewimp.GetButtonDown("JesterDash"))
        {
            CloseMenu();
        }

        // Runs FarkPos on the map each frame while the menu has the map disabled.
        if (!WorldMap.enabled)
        {
            WorldMap.FarkPos();
        }

        if (WorldMap.B_Tap)
            CloseMenu();
    }

    /// <summary>
    /// Passing true plays the cutscene and leaves time-attack off; passing false starts the stage
    /// in time-attack mode.
    /// </summary>
    public void GoToStage(bool cutscene)
    {
        if (cutscene)
        {
            TimeAttackMode = false;
        }
        else
        {
            TimeAttackMode = true;
        }
        WorldMap.go = true;
        forceCutscene = cutscene;
        CloseMenu();
    }

    public void OpenMenu()
    {
        // SetMenu runs before the menu is shown, so it never displays data from the previous
        // selection.
        SetMenu();
        StageMenu.SetActive(true);
        WorldMap.enabled = false;
        StageMenuInitialButton.Select();
        // Fires the Highlighted trigger by hand so the first button looks selected the moment the
        // menu opens.
        StageMenuInitialButton.GetComponent<Animator>().SetTrigger("Highlighted");
    }

    public void CloseMenu()
    {
        StageMenu.SetActive(false);
        WorldMap.enabled = true;
    }

    /// <summary>
    /// Each medal has an empty icon and a got icon; exactly one of the pair is active, chosen by
    /// the saved flag.
    /// </summary>
    public void SetMenu()
    {
        //First things first put the name on the thing
        StageName.text = WorldMap.StageNameObject.text;

        //Get out medal icon true or not
        GoldSpeedMedalIcon.SetActive(!SpeedGoldGot[WorldMap.Index]);
        GoldScoreMedalIcon.SetActive(!ScoreGotGold[WorldMap.Index]);

        DiaSpeedMedalIcon.SetActive(!SpeedDiaGot[WorldMap.Index]);
        DiaScoreMedalIcon.SetActive(!ScoreDiaGot[WorldMap.Index]);

        GoldSpeedMedalGotIcon.SetActive(SpeedGoldGot[WorldMap.Index]);
        GoldScoreMedalGotIcon.SetActive(ScoreGotGold[WorldMap.Index]);

        DiaSpeedMedalGotIcon.SetActive(SpeedDiaGot[WorldMap.Index]);
        DiaScoreMedalGotIcon.SetActive(ScoreDiaGot[WorldMap.Index]);

        //Set target scores and times
        SpeedTimeForGoldText.text = "" + GetTime(SpeedTargetGold[WorldMap.Index]);
        SpeedTimeForDiaText.text = "" + GetTime(SpeedTargetDia[WorldMap.Index]);

        // 99 marks a stage without score medals and shows N/A; otherwise {0:0,0} adds thousands
        // separators, so 12500 becomes "12,500 PTS".
        if (ScoreTargetGold[WorldMap.Index] != 99)
        {
            NoScore = false;
            ScoreForGoldText.text = string.Format("{0:0,0}", ScoreTargetGold[WorldMap.Index]) + " PTS";
        }
        else
        {
            NoScore = true;
            ScoreForGoldText.text = "N/A       ";
        }

        // This check runs last, so NoScore ends up matching the diamond target.
        if (ScoreTargetDia[WorldMap.Index] != 99)
        {
            NoScore = false;
            ScoreForDiaText.text = string.Format("{0:0,0}", ScoreTargetDia[WorldMap.Index]) + " PTS";
            Debug.Log(ScoreTargetDia[WorldMap.Index]);
        }
        else
        {
            NoScore = true;
            ScoreForDiaText.text = "N/A       ";
        }

        //What's your best and target, chief?
        SpeedPersonalBestText.text = "BEST: " + GetTime(SpeedPersonalBest[WorldMap.Index]);
        ScorePersonalBestText.text = "BEST: " + string.Format("{0:0,0}", ScorePersonalBest[WorldMap.Index]) + " PTS";
    }

    /// <summary>
    /// For 75.456 seconds: minutes is 1, seconds is floor(75.456 - 60) = 15, and hundredths is
    /// floor(7545.6 % 100) = 45, giving "01 : 15 : 45".
    /// </summary>
    public string GetTime(float time)
    {
        int minutes = Mathf.FloorToInt(time / 60F);
        int seconds = Mathf.FloorToInt(time - minutes * 60);
        float hundredths = Mathf.Floor((time * 100) % 100);

        return string.Format("{0:00} : {1:00} : {2:00}", minutes, seconds, hundredths);
    }
}
