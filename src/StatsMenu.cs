using UnityEngine;
using UnityEngine.UI;
using Rewired;

/* ADD THIS TO STATS CONTROLLER
 * 
 * Description:
 * This script is for the stats menu in the map screen.
 * 
 */

public class StatsMenu : MonoBehaviour {
    public Animator Fade; // Fade.
    public GameObject Menu; // The Content Menu Holder.
    public Vector2 ScrollLimits; // Scroll limits.
    public float ScrollSpeed = 2.0f; // Scrolling speed.

    public int TourRunsAmm = 4; // Ammount of tour runs.
    public int AmmountOfStages = 22; // Amm of stages.
    public int AmmountOfBosses = 9; // Amm of bosses.
    [Header("Menu Items")]
    public float InitialGameCompletionPercentage; // The completion percentage of normal game mode.

    [Header("Menu Items")]
    public Text TotalPercent; // Total Percentage of completion.
    public Text TotalTime; // Total time played.
    public Text FileTime; // Time played on the file.
    public Text StageTime; // Time played in stage.
    public Text Art; // Artwork amm
    public Text TourTex; // Text of the Tour Amm
    public GameObject[] SpeedGold; // Drag speed medals.
    public GameObject[] SpeedDia;
    public GameObject[] ScoreGold; // Drag score medals.
    public GameObject[] ScoreDia;

    private Rewired.Player Rewinp; // Rewired player.
    private float c; // Delay counter for fade.
    private bool over; // A check for if the player pressed to exit the menu.
    private int artUnlockAmm; // Ammount of art that has been unlocked.
    private float y; // Scroll y.

    // Medal Gold and Diamond Counter Variables
    float sg_c; // speed gold
    float sd_c; // speed diamond
    float cg_c; // score gold
    float cd_c; // score diamond

    float medalcomplete; // the perc of medal comp
    float stagecompl; // the perc of level comp

    int TotalMedalsAmm; // Total medal ammount.

    public Text bugg;

    float tourruns;

    void Start() {
        Rewinp = ReInput.players.GetPlayer(0);
        // Scrolling starts at ScrollLimits.x, which is the lower clamp bound; ScrollLimits.y is
        // the upper.
        y = ScrollLimits.x;

        // Stage completion counts only once the game is beaten; it is averaged with 0-to-1
        // fractions, so InitialGameCompletionPercentage belongs on that scale.
        stagecompl = PlayerPrefsX.GetBool("GameBeat" + SaveSlot.Slot) ? InitialGameCompletionPercentage : 0;

        bool[] artUnlocked = PlayerPrefsX.GetBoolArray("ArtUnlocked" + SaveSlot.Slot);
        
        for (int i = 0; i < artUnlocked.Length; i++) {
            if (artUnlocked[i])
                artUnlockAmm++;
        }

        // A missing TourJourney key is taken to mean no tour flag was ever written, so all four
        // are stored as false.
        if (!PlayerPrefs.HasKey("TourJourney" + SaveSlot.Slot)) {
            PlayerPrefsX.SetBool("StageRush" + SaveSlot.Slot, false);
            PlayerPrefsX.SetBool("TourJourney" + SaveSlot.Slot, false);
            PlayerPrefsX.SetBool("TourElectric" + SaveSlot.Slot, false);
            PlayerPrefsX.SetBool("BossRush" + SaveSlot.Slot, false);
        }

        // Set the ammount to total ammount of medals that you can obtain for a game.
        TotalMedalsAmm = AmmountOfStages * 4 - AmmountOfBosses * 2;

        SetMenu();
    }

    void Update () {
        if (Rewinp.GetButtonDown("JesterDash") && !over) {
            over = true;
            Fade.SetTrigger("Fade");
        }

        if (!over)
            Inp();
        else {
            c += Time.deltaTime;
            if (c > 0.6f)
                SceneController.LoadMapScreen();
        }
    }

    void Inp() {
        float h = Rewinp.GetAxisRaw("LeftAnalogX");
        float v = Rewinp.GetAxisRaw("LeftAnalogY");

        if (Rewinp.GetButton("D_left"))
            h = -1.0f;
        else if (Rewinp.GetButton("D_right"))
            h = 1.0f;

        if (Rewinp.GetButton("D_down"))
            v = -1.0f;
        else if (Rewinp.GetButton("D_up"))
            v = 1.0f;

        // ScrollSpeed is added each frame without deltaTime, so it is in units per frame.
        y += v * ScrollSpeed;

        y = Mathf.Clamp(y, ScrollLimits.x, ScrollLimits.y);

        Vector3 moveupdown = Menu.transform.localPosition;
        moveupdown.y = y;
        Menu.transform.localPosition = moveupdown;
    }

    void SetMenu() {
        // Get Percentage for completion in the player's pref.
        int tourrunsinit = 0;
        if (PlayerPrefsX.GetBool("StageRush" + SaveSlot.Slot))
            tourrunsinit++;
        if (PlayerPrefsX.GetBool("TourJourney" + SaveSlot.Slot))
            tourrunsinit++;
        if (PlayerPrefsX.GetBool("TourElectric" + SaveSlot.Slot))
            tourrunsinit++;
        if (PlayerPrefsX.GetBool("BossRush" + SaveSlot.Slot))
            tourrunsinit++;

        TourTex.text = "TOUR RUNS COMPLETED: " + tourrunsinit + "/" + TourRunsAmm;
        // e.g. 3 of 4 runs gives 0.75.
        tourruns = (float)tourrunsinit / TourRunsAmm;

        // Get times played in each of the areas.
        TotalTime.text = "TOTAL PLAY TIME: " + GetTimeHours(PlayerPrefs.GetFloat("TotalGameTime"));
        // TotalGameTime has no slot suffix, so every save shares it.
        FileTime.text = "PLAY TIME IN THIS SAVE: " + GetTimeHours(PlayerPrefs.GetFloat("LocalGameTime" + SaveSlot.Slot));
        StageTime.text = "STAGE TIME IN THIS SAVE: " + GetTimeHours(PlayerPrefs.GetFloat("InStageTime" + SaveSlot.Slot));

        // Get art unlock
        Art.text = "ARTWORK COLLECTED: " + string.Format("{0:000}", Mathf.Clamp(artUnlockAmm, 0, 106)) + " / " + 106 + " Unlocked";
        float artcomplete = (float)artUnlockAmm / 106;

        // Medals get
        bool[] speedMedG = PlayerPrefsX.GetBoolArray("SpeedGotGold" + SaveSlot.Slot);
        bool[] speedMedD = PlayerPrefsX.GetBoolArray("SpeedDiaGot" + SaveSlot.Slot);
        bool[] scoreMedG = PlayerPrefsX.GetBoolArray("ScoreGotGold" + SaveSlot.Slot);
        bool[] scoreMedD = PlayerPrefsX.GetBoolArray("ScoreDiaGot" + SaveSlot.Slot);

        // Medals are counted per stage and only below the speed-gold array's length, so the other
        // three arrays must be at least that long.
        for (int i = 0; i < AmmountOfStages; i++) {
            if (i < speedMedG.Length) {
                if (speedMedG[i])
                    sg_c++;
                if (speedMedD[i])
                    sd_c++;

                if (scoreMedG[i])
                    cg_c++;
                if (scoreMedD[i])
                    cd_c++;
            }
        }

        // Float counts make this a fraction; with the defaults, 35 of 70 medals gives 0.5.
        medalcomplete = (sg_c + sd_c + cd_c + cg_c) / TotalMedalsAmm;

        SetMedalIcons();

        // Each part weighs a quarter: 1, 0.5, 0.5 and 0.75 give 0.6875, shown as 69%.
        float totalcomplete = (stagecompl + medalcomplete + artcomplete + tourruns) / 4;

        TotalPercent.text = "TOTAL COMPLETION: " + Mathf.RoundToInt(totalcomplete * 100.0f) + "%";

        // bugg must be assigned, because the breakdown is always written to it.
        bugg.text = "DEBUG:" + "\n" + "touruns:   " + tourruns + "\n" + "stgcompl:  " + stagecompl + "\n" + "medal:     " + medalcomplete + "\n" + "total art: " + artcomplete + "\n" + "total:     " + totalcomplete + "\n" + "total*100: " + (totalcomplete * 100.0f);
    }

    void SetMedalIcons() {
        bool[] speedMedG = PlayerPrefsX.GetBoolArray("SpeedGotGold" + SaveSlot.Slot);
        bool[] speedMedD = PlayerPrefsX.GetBoolArray("SpeedDiaGot" + SaveSlot.Slot);
        bool[] scoreMedG = PlayerPrefsX.GetBoolArray("ScoreGotGold" + SaveSlot.Slot);
        bool[] scoreMedD = PlayerPrefsX.GetBoolArray("ScoreDiaGot" + SaveSlot.Slot);

        // The four icon arrays need an entry for each stage counted.
        for (int i = 0; i < AmmountOfStages; i++) {
            if (i < speedMedG.Length) {
                SpeedGold[i].SetActive(speedMedG[i]);
                SpeedDia[i].SetActive(speedMedD[i]);

                ScoreGold[i].SetActive(scoreMedG[i]);
                ScoreDia[i].SetActive(scoreMedD[i]);
            }
        }
    }

    // Returns the time.
    public static string GetTime(float time) {
        // The third field is hundredths of a second: 75.5 gives "01 : 15 : 50".
        int minutes = Mathf.FloorToInt(time / 60);
        int seconds = Mathf.FloorToInt(time - minutes * 60);
        float hundredths = Mathf.Floor(time * 100 % 100);
        return string.Format("{0:00} : {1:00} : {2:00}", minutes, seconds, hundredths);
    }
    
    public static string GetTimeHours(float time) {
        // Input is in seconds; 3725 gives "01h : 02m : 05s", with the letters copied as literals
        // by the format.
        int hours = Mathf.FloorToInt(time / 60 / 60);
        int minutes = Mathf.FloorToInt(time / 60) % 60;
        int seconds = Mathf.FloorToInt(time) % 60;
        return string.Format("{0:00h} : {1:00m} : {2:00s}", hours, minutes, seconds);
    }

    /// <summary>
    /// Works from saved data alone, for any slot; stage completion is fixed at 1 and GameBeat is
    /// not read.
    /// </summary>
    public static float PercentCompletion(int slot) {
        // Get Percentage for completion in the player's pref.
        int tourruns = 0;
        if (PlayerPrefsX.GetBool("StageRush" + slot))
            tourruns++;
        if (PlayerPrefsX.GetBool("TourJourney" + slot))
            tourruns++;
        if (PlayerPrefsX.GetBool("TourElectric" + slot))
            tourruns++;
        if (PlayerPrefsX.GetBool("BossRush" + slot))
            tourruns++;

        float tourrunscompl = (float)tourruns / 4;

        // Get art unlock
        int artUnlockAmm = 0;
        bool[] artUnlocked = PlayerPrefsX.GetBoolArray("ArtUnlocked" + slot);
        for (int i = 0; i < artUnlocked.Length; i++) {
            if (artUnlocked[i])
                artUnlockAmm++;
        }

        float artcomplete = (float)artUnlockAmm / 106;

        // Medals get
        bool[] speedMedG = PlayerPrefsX.GetBoolArray("SpeedGotGold" + slot);
        bool[] speedMedD = PlayerPrefsX.GetBoolArray("SpeedDiaGot" + slot);
        bool[] scoreMedG = PlayerPrefsX.GetBoolArray("ScoreGotGold" + slot);
        bool[] scoreMedD = PlayerPrefsX.GetBoolArray("ScoreDiaGot" + slot);

        float sg_c = 0;
        float sd_c = 0;
        float cg_c = 0;
        float cd_c = 0;

        // These fixed numbers (23 stages, 74 medals, 4 tours, 106 art) do not follow the inspector
        // fields, so changes there must be copied here.
        for (int i = 0; i < 23; i++) {
            if (i < speedMedG.Length) {
                if (speedMedG[i])
                    sg_c++;
                if (speedMedD[i])
                    sd_c++;

                if (scoreMedG[i])
                    cg_c++;
                if (scoreMedD[i])
                    cd_c++;
            }
        }

        int totalmedals = 74;
        float medalcomplete = (sg_c + sd_c + cd_c + cg_c) / totalmedals;

        float stagecompl = 1;

        float totalcomplete = (stagecompl + medalcomplete + artcomplete + tourrunscompl) / 4;

        return Mathf.RoundToInt(totalcomplete * 100.0f);
    }
}
