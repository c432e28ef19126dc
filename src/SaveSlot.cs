/*
 * Runs a save-slot picker: the player moves through a vertical list of slot buttons, can open a
 * confirm dialog that wipes a slot, and on choosing an empty slot goes to a difficulty picker
 * before the main menu opens. Update routes each frame to one input handler based on which panels
 * are active, so those active flags act as the screen's state. Per-slot data lives in PlayerPrefs
 * under keys ending in the slot number, plus a shared bool array "SlotUsed" marking which slots
 * hold a game. The public static Slot mirrors the highlighted index.
 */
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.UI;

public class SaveSlot : MonoBehaviour
{
    //Slots Beeing Used
    [Header("Slots")]
    public GameObject SlotsObject;
    /// <summary>
    /// Each index here is also the slot number used in PlayerPrefs keys, and each object needs
    /// children named N, T, D, c and p with Text components, since Load finds them by those names.
    /// </summary>
    public GameObject[] Slots;

    public AudioSource Bip;

    //Dificulty
    [Header("Dificulty")]
    public GameObject DificultySelect;
    public Text DificultyText;
    /// <summary>
    /// This and DificultyDescription are indexed by difficulty values 0 to 5 in Inputs_Dificulty
    /// and SelectSlot, so both need at least six entries.
    /// </summary>
    public Color[] DificultyColor;
    public string[] DificultyDescription;
    public Text DificultyDescr;

    //Main Menu
    [Header("MainMenu")]
    public GameObject MainMenu;
    public Button MainMenuButton;
    /// <summary>
    /// Written from Index every frame in Inputs; DeleteSlot builds its key suffixes from it.
    /// </summary>
    public static int Slot = 0;
    public RewiredStandaloneInputModule UiInput;

    //Delete Slot
    [Header("DeleteSlot")]
    public GameObject SureMenu;
    /// <summary>
    /// Buttons of the delete confirmation; Yes corresponds to Sindex 0 and No to Sindex 1.
    /// </summary>
    public Button Yes, No;
    public GameObject GoBackFade;

    /// <summary>
    /// Seconds since GoBackFade was shown; once past 2 the title scene loads.
    /// </summary>
    float endc;
    Player Rewinp;
    /// <summary>
    /// Latch shared by all three handlers: a push moves the cursor once and no further step happens
    /// until the axis returns inside the ±0.1 dead zone. For example, holding the stick at 0.8 for
    /// ten frames moves one slot, not ten.
    /// </summary>
    bool Inputed;
    int Index;
    /// <summary>
    /// Confirm-dialog choice, 0 for Yes and 1 for No; starting at 1 means No is the default.
    /// </summary>
    int Sindex = 1;
    /// <summary>
    /// Difficulty being chosen, held within 0 to 5.
    /// </summary>
    int Dindex;

    void Start()
    {
        // Player 0 supplies every axis and button read in this component.
        Rewinp = ReInput.players.GetPlayer(0);

        SlotsObject.SetActive(true);
        DificultySelect.SetActive(false);
        MainMenu.SetActive(false);
        GoBackFade.SetActive(false);

        // SelectSlot later calls this with true once a slot is chosen.
        PlayTime.StartLocalTime(false);

        Load();

        // Index is 0 here, so the first slot starts highlighted; the Animator trigger shows the
        // highlight alongside the UI selection.
        Slots[Index].GetComponent<Button>().Select();
        Slots[Index].GetComponent<Animator>().SetTrigger("Highlighted");

        PlayerPrefs.Save();
        // Resets the static power counters on entering this screen; DeleteSlot resets the same
        // three.
        PowerCollectingManager.Power_Down = 0;
        PowerCollectingManager.Power_Left = 0;
        PowerCollectingManager.Power_Right = 0;
    }

    /// <summary>
    /// Fills every slot button's texts from PlayerPrefs; called on start and again after a delete
    /// so the list shows the wiped slot.
    /// </summary>
    void Load()
    {
        if (!PlayerPrefs.HasKey("SlotUsed"))
        {
            // On first run stores 33 false entries, marking every slot empty.
            PlayerPrefsX.SetBoolArray("SlotUsed", new bool[33]); 
        }
        for (int i = 0; i < Slots.Length; i++)
        {
            Text N = Slots[i].transform.Find("N").GetComponent<Text>();
            Text T = Slots[i].transform.Find("T").GetComponent<Text>();
            Text D = Slots[i].transform.Find("D").GetComponent<Text>();
            Text C = Slots[i].transform.Find("c").GetComponent<Text>();
            Text P = Slots[i].transform.Find("p").GetComponent<Text>();

            // The label uses the zero-based index, so the first slot shows "#0".
            N.text = "#" + i;

            // The clear marker and completion percentage appear only for beaten games.
            if(PlayerPrefsX.GetBool("GameBeat" + i))
            {
                C.text = "CLEAR!";
                P.text = "" + StatsMenu.PercentCompletion(i) + "%";
            }
            else
            {
                P.text = "";
                C.text = "";
            }

            // A slot counts as used from the moment SelectSlot picks it, before any play; unused
            // slots show dashes.
            if (PlayerPrefsX.GetBoolArray("SlotUsed")[i])
            {                
                T.text = "PLAY TIME: " + StatsMenu.GetTimeHours(PlayerPrefs.GetFloat("LocalGameTime" + i));     
                D.text = GetDificultyText(PlayerPrefs.GetInt("Dificulty" + i));
                
            }
            else 
            {
                T.text = "PLAY TIME: " + "---";
                D.text = "---";
            }
        }
    }

    /// <summary>
    /// The slot list takes input only while the fade is off, and within it the confirm dialog takes
    /// priority over list navigation; the fade timer below runs regardless of which branch ran.
    /// </summary>
    void Update()
    {
        if (SlotsObject.activeSelf && !GoBackFade.activeSelf)
        {
            if (SureMenu.activeSelf)
            {
                SureInputs();
            }
            else
            {
                Inputs();
            }
        }
        else if (DificultySelect.activeSelf)
        {
            Inputs_Dificulty();
        }

        if (GoBackFade.activeSelf)
        {
            endc += Time.deltaTime;
            if (endc > 2)
            {
                PlayTime.StartLocalTime(false);
                SceneController.LoadSceneViaName("TitleScreen");
            }
        }
    }

    /// <summary>
    /// Handles the delete confirmation: left picks Yes, right picks No, and Jump or Start confirms.
    /// The d-pad overrides the stick, so either works.
    /// </summary>
    void SureInputs()
    {
        float horizontal = Rewinp.GetAxisRaw("LeftAnalogX");

        if (Rewinp.GetButton("D_left"))
        {
            horizontal = -1;
        }
        else if (Rewinp.GetButton("D_right"))
        {
            horizontal = 1;
        }

        if (horizontal > 0.5f && !Inputed)
        {
            No.Select();
            No.GetComponent<Animator>().SetTrigger("Highlighted");
            Bip.Play();
            Inputed = true;
            Sindex = 1;
        }
        //For left
        else if (horizontal < -0.5f && !Inputed)
        {
            Yes.Select();
            Yes.GetComponent<Animator>().SetTrigger("Highlighted");
            Bip.Play();
            Inputed = true;
            Sindex = 0;
        }

        // Releasing inside ±0.1 rearms the latch; values between 0.1 and 0.5 neither move the
        // choice nor rearm it.
        if (horizontal > -0.1f && horizontal < 0.1f)
        {
            Inputed = false;
        }


        if (Sindex == 0)
        {
            // Yes confirmed: wipes the slot, ends title music quickly and shows the fade that
            // Update counts for 2 seconds before returning to the title.
            if (Rewinp.GetButtonDown("Jump") || Rewinp.GetButtonDown("Start"))
            {
                TitleScreenMusic.EndFast = true;
                DeleteSlot();
                GoBackFade.SetActive(true);
            }
        }
        else
        {
            // No confirmed: closes the dialog and returns to the list.
            if ((Rewinp.GetButtonDown("Jump") || Rewinp.GetButtonDown("Start")))
            {
                Bip.Play();
                SlotsObject.SetActive(true);
                SureMenu.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Deletes the per-slot PlayerPrefs keys for the current Slot plus the shared "GraphFirst" key,
    /// then clears this slot's entry in SlotUsed and saves before refreshing the list.
    /// </summary>
    void DeleteSlot()
    {
        PlayerPrefs.DeleteKey("GameBeat" + Slot);
        PlayerPrefs.DeleteKey("ArtUnlocked" + Slot);
        PlayerPrefs.DeleteKey("Bits" + Slot);
        PlayerPrefs.DeleteKey("SpeedGotGold" + Slot);
        PlayerPrefs.DeleteKey("SpeedDiaGot" + Slot);
        PlayerPrefs.DeleteKey("ScoreGotGold" + Slot);
        PlayerPrefs.DeleteKey("ScoreDiaGot" + Slot);
        PlayerPrefs.DeleteKey("TourJourney" + Slot);
        PlayerPrefs.DeleteKey("StageRush" + Slot);
        PlayerPrefs.DeleteKey("TourJourney" + Slot);
        PlayerPrefs.DeleteKey("TourElectric" + Slot);
        PlayerPrefs.DeleteKey("BossRush" + Slot);
        PlayerPrefs.DeleteKey("StageRush_Time" + Slot);
        PlayerPrefs.DeleteKey("TourJourney_Time" + Slot);
        PlayerPrefs.DeleteKey("TourElectric_Time" + Slot);
        PlayerPrefs.DeleteKey("BossRush_Time" + Slot);
        PlayerPrefs.DeleteKey("TourJourney" + Slot);
        PlayerPrefs.DeleteKey("TourElectric" + Slot);
        PlayerPrefs.DeleteKey("StageRush_Time" + Slot);
        PlayerPrefs.DeleteKey("Dificulty" + Slot);
        PlayerPrefs.DeleteKey("StageJustPlayed" + Slot);
        // This key has no slot suffix, so it is a single shared entry rather than one per slot.
        PlayerPrefs.DeleteKey("GraphFirst");
        PlayerPrefs.DeleteKey("QualityLevelTier" + Slot);
        PlayerPrefs.DeleteKey("FullScreenTier" + Slot);
        PlayerPrefs.DeleteKey("ResolutionTier" + Slot);
        PlayerPrefs.DeleteKey("TexResTier" + Slot);
        PlayerPrefs.DeleteKey("AnisoTier" + Slot);
        PlayerPrefs.DeleteKey("ShadowQTier" + Slot);
        PlayerPrefs.DeleteKey("ShadowResTier" + Slot);
        PlayerPrefs.DeleteKey("SyncTier" + Slot);
        PlayerPrefs.DeleteKey("DrawTier" + Slot);
        PlayerPrefs.DeleteKey("AATier" + Slot);
        PlayerPrefs.DeleteKey("AOTier" + Slot);
        PlayerPrefs.DeleteKey("SSTier" + Slot);
        PlayerPrefs.DeleteKey("FullScreenTier" + Slot);
        PlayerPrefs.DeleteKey("ResolutionTier" + Slot);
        PlayerPrefs.DeleteKey("TexResTier" + Slot);
        PlayerPrefs.DeleteKey("AnisoTier" + Slot);
        PlayerPrefs.DeleteKey("ShadowQTier" + Slot);
        PlayerPrefs.DeleteKey("ShadowResTier" + Slot);
        PlayerPrefs.DeleteKey("SyncTier" + Slot);
        PlayerPrefs.DeleteKey("DrawTier" + Slot);
        PlayerPrefs.DeleteKey("StagesBeaten" + Slot);
        PlayerPrefs.DeleteKey("StagesUnlocked" + Slot);
        PlayerPrefs.DeleteKey("SpeedPersonalBest" + Slot);
        PlayerPrefs.DeleteKey("StageSceneJustPlayed" + Slot);
        PlayerPrefs.DeleteKey("TourJourney_Time" + Slot);
        PlayerPrefs.DeleteKey("TourJourney" + Slot);
        PlayerPrefs.DeleteKey("TourElectric_Time" + Slot);
        PlayerPrefs.DeleteKey("TourElectric" + Slot);
        PlayerPrefs.DeleteKey("BossRush" + Slot);
        PlayerPrefs.DeleteKey("BossRush_Time" + Slot);
        PlayerPrefs.DeleteKey("StageRush" + Slot);
        PlayerPrefs.DeleteKey("StageRush_Time" + Slot);
        PlayerPrefs.DeleteKey("SpeedPersonalBest" + Slot);
        PlayerPrefs.DeleteKey("ScorePersonalBest" + Slot);
        PlayerPrefs.DeleteKey("SpeedTargetGold" + Slot);
        PlayerPrefs.DeleteKey("SpeedTargetDia" + Slot);
        PlayerPrefs.DeleteKey("SpeedGotGold" + Slot);
        PlayerPrefs.DeleteKey("SpeedDiaGot" + Slot);
        PlayerPrefs.DeleteKey("ScoreTargetGold" + Slot);
        PlayerPrefs.DeleteKey("Bits" + Slot);
        PlayerPrefs.DeleteKey("ScoreDiaGot" + Slot);
        PlayerPrefs.DeleteKey("ScoreGotGold" + Slot);
        PlayerPrefs.DeleteKey("ScoreTargetDia" + Slot);
        PlayerPrefs.DeleteKey("NewStageUnlocked" + Slot);
        PlayerPrefs.DeleteKey("LocalGameTime" + Slot);
        PlayerPrefs.DeleteKey("InStageTime" + Slot);
        PlayerPrefs.DeleteKey("OverAllTimer" + Slot);
        PlayerPrefs.DeleteKey("MUSIC_VOL" + Slot);
        PlayerPrefs.DeleteKey("SFX_VOL" + Slot);
        PlayerPrefs.DeleteKey("X_SENS" + Slot);
        PlayerPrefs.DeleteKey("Y_SENS" + Slot);
        PlayerPrefs.DeleteKey("X_INV" + Slot);
        PlayerPrefs.DeleteKey("X_INV" + Slot);
        PlayerPrefs.DeleteKey("LockType" + Slot);
        PlayerPrefs.DeleteKey("TurningAssist" + Slot);
        PlayerPrefs.DeleteKey("P_Right" + Slot);
        PlayerPrefs.DeleteKey("P_Down" + Slot);
        PlayerPrefs.DeleteKey("P_Left" + Slot);

        PowerCollectingManager.Power_Down = 0;
        PowerCollectingManager.Power_Left = 0;
        PowerCollectingManager.Power_Right = 0;

        // Reads the whole array, changes only the entry at Index and writes it all back.
        bool[] slotUsed = PlayerPrefsX.GetBoolArray("SlotUsed");

        slotUsed[Index] = false;

        PlayerPrefsX.SetBoolArray("SlotUsed", slotUsed);

        // Writes the deletions and updated array to disk before the list is rebuilt.
        PlayerPrefs.Save();

        Load();
        SlotsObject.SetActive(true);
        SureMenu.SetActive(false);
    }

    /// <summary>
    /// Slot-list navigation: up decreases Index and down increases it, wrapping at both ends. With
    /// 3 slots, down from 2 gives 3, reset to 0; up from 0 gives -1, set to 2.
    /// </summary>
    void Inputs()
    {
        float horizontal = Rewinp.GetAxisRaw("LeftAnalogX");
        float vertical = Rewinp.GetAxisRaw("LeftAnalogY");

        if (Rewinp.GetButton("D_left"))
        {
            horizontal = -1;
        }
        else if (Rewinp.GetButton("D_right"))
        {
            horizontal = 1;
        }
        if (Rewinp.GetButton("D_down"))
        {
            vertical = -1;
        }
        else if (Rewinp.GetButton("D_up"))
        {
            vertical = 1;
        }


        // True only on the frame a step happened, so wrapping, selection and the highlight trigger
        // run only then.
        bool padc = false;
        //For up
        if (vertical > 0.5f && !Inputed)
        {
            Bip.Play();
            Inputed = true;
            Index -= 1;
            padc = true;
        }
        //For down
        else if (vertical < -0.5f && !Inputed)
        {
            Bip.Play();
            Inputed = true;
            Index += 1;
            padc = true;
        }

        if (vertical < 0.1f && vertical > -0.1f)
        {
            Inputed = false;
        }

        if (padc)
        {
            if (Index >= Slots.Length)
            {
                Index = 0;
            }


            if (Index < 0)
            {
                Index = Slots.Length - 1;
            }

            Slots[Index].GetComponent<Button>().Select();
            Slots[Index].GetComponent<Animator>().SetTrigger("Highlighted");

        }
        // Kept current every frame so DeleteSlot targets the highlighted slot.
        Slot = Index;

        // AttackHeavy opens the delete dialog with No preselected.
        if (Rewinp.GetButtonDown("AttackHeavy"))
        {
            SureMenu.SetActive(true);
            Sindex = 1;
            No.Select();
            No.GetComponent<Animator>().SetTrigger("Highlighted");
        }

        if (Rewinp.GetButtonDown("Jump") || Rewinp.GetButtonDown("Start"))
        {
            // A new slot's difficulty picker starts at 1, which GetDificultyText shows as EASY.
            Dindex = 1;
            SelectSlot(Index);
        }
    }

    /// <summary>
    /// Difficulty picker: left and right step Dindex within 0 to 5 without wrapping, updating
    /// label, colour and description; confirming stores the value and opens the main menu.
    /// </summary>
    void Inputs_Dificulty()
    {
        float horizontal = Rewinp.GetAxisRaw("LeftAnalogX");
        float vertical = Rewinp.GetAxisRaw("LeftAnalogY");

        if (Rewinp.GetButton("D_left"))
        {
            horizontal = -1;
        }
        else if (Rewinp.GetButton("D_right"))
        {
            horizontal = 1;
        }
        if (Rewinp.GetButton("D_down"))
        {
            vertical = -1;
        }
        else if (Rewinp.GetButton("D_up"))
        {
            vertical = 1;
        }


        bool padc = false;
        //For right
        if (horizontal > 0.5f && !Inputed)
        {
            Bip.Play();
            Inputed = true;
            Dindex += 1;
            padc = true;
        }
        //For left
        else if (horizontal < -0.5f && !Inputed)
        {
            Bip.Play();
            Inputed = true;
            Dindex -= 1;
            padc = true;
        }

        if (horizontal < 0.1f && horizontal > -0.1f)
        {
            Inputed = false;
        }
                


        if (padc)
        {
            // Clamps rather than wraps: at 5, pressing right gives 6, set back to 5.
            if (Dindex >= 6)
            {
                Dindex = 5;
            }

            if (Dindex < 0)
            {
                Dindex = 0;
            }

            DificultyText.text = GetDificultyText(Dindex);
            DificultyText.color = DificultyColor[Dindex];
            DificultyDescr.text = DificultyDescription[Dindex];
        }

        if (Rewinp.GetButtonDown("Jump") || Rewinp.GetButtonDown("Start"))
        {
            // Stored under the same key Load reads to show each slot's difficulty.
            PlayerPrefs.SetInt("Dificulty" + Index, Dindex);

            SlotsObject.SetActive(false);
            DificultySelect.SetActive(false);
            MainMenu.SetActive(true);
            // The UI input module is enabled only when the main menu opens; the slot screens read
            // Rewired directly instead.
            UiInput.enabled = true;
            MainMenuButton.Select();
            MainMenuButton.GetComponent<Animator>().SetTrigger("Highlighted");
        }
    }

    /// <summary>
    /// An empty slot is marked used right away and leads to the difficulty picker; a used slot goes
    /// straight to the main menu. Both paths record LastSlotUsed and call StartLocalTime with true.
    /// </summary>
    void SelectSlot(int index)
    {
        bool[] slotUsed = PlayerPrefsX.GetBoolArray("SlotUsed");

        if (!slotUsed[index])
        {
            SlotsObject.SetActive(false);
            DificultySelect.SetActive(true);
            DificultyText.text = GetDificultyText(Dindex);
            DificultyText.color = DificultyColor[Dindex];
            DificultyDescr.text = DificultyDescription[Dindex];

            slotUsed[index] = true;

            PlayerPrefsX.SetBoolArray("SlotUsed", slotUsed);
        }
        else
        {
            SlotsObject.SetActive(false);
            DificultySelect.SetActive(false);
            MainMenu.SetActive(true);
            UiInput.enabled = true;
            MainMenuButton.Select();
            MainMenuButton.GetComponent<Animator>().SetTrigger("Highlighted");

        }
        PlayerPrefs.SetInt("LastSlotUsed", Index);
        PlayTime.StartLocalTime(true);
    }

    /// <summary>
    /// Maps difficulty 0 to 5 to its label; any other value, such as -1 or 6, returns "---".
    /// </summary>
    string GetDificultyText(int dificulty)
    {
        if (dificulty == 0)
        {
            return "CASUAL";
        }
        else if (dificulty == 1)
        {
            return "EASY";
        }
        else if (dificulty == 2)
        {
            return "NORMAL";
        }
        else if (dificulty == 3)
        {
            return "HARD";
        }
        else if (dificulty == 4)
        {
            return "VERY HARD";
        }
        else if (dificulty == 5)
        {
            return "CHALLENGE";
        }
        else
        {
            return "---";
        }
    }

    /// <summary>
    /// Splits seconds into minutes, seconds and hundredths. For 75.25: m = 1, s = 75.25 - 60
    /// floored to 15, ms = floor(7525 % 100) = 25, giving "01 : 15 : 25".
    /// </summary>
    string GetTime(float time)
    {
        int m = Mathf.FloorToInt(time / 60);
        int s = Mathf.FloorToInt((time) - (m * 60));
        float ms = Mathf.Floor((time * 100) % 100);
        return string.Format("{0:00} : {1:00} : {2:00}", m, s, ms);
    }
}
