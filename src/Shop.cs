using UnityEngine;
using UnityEngine.UI;
using Rewired;

/* ADD THIS TO SHOP CONTROLLER
 * 
 * Description:
 * This script is for the shop in the map screen.
 * 
 */
public class Shop : MonoBehaviour {
    public Button[] Buttons; // Array of the buttons in the shop menu.
    public Image[] Icons; // Array of the items in the shop menu.
    public string[] Description; // Array of strings that describes the item you are selecting.
    public Text DescrpText; // Description text.
    public Text ArtAmm; // Amount of art unlocked.
    public Text BitsAmm; // How many bits you have.
    public Animator Fade; // Fade.
    public AudioSource Bip; // Audiosource for the sfx.

    private int Index; // The index of the current button you are in.

    [Header("Powers")]
    public Image Left; // Image of the left power.
    public Image Down; // Image of the down power.
    public Image Right; // Image of the right power.
    public Sprite[] PowerIcons; // Array of the different powers available.
    public int PowerCost = 1000; // The cost of each power.
    public int ArtCost = 5000; // The cost of each art unlock.
    public GameObject NotEnoughtMoney; // Not enought money text.
    public GameObject PowerGot; // Powers got text.
    public GameObject ArtGot; // Art got text.
    public GameObject AllArtGot; // All Art Got Text.

    [Header("Powers")]
    public string SuperGotDescrp; // Super description text.
    public Text MedalsAmmount; // The ammount of medals you got.
    
    public int AmmountOfStages = 22; // Amm of stages.
    public int AmmountOfBosses = 9; // Amm of bosses.

    private Rewired.Player Rewinp; // Rewired player.
    private float c; // Delay counter for fade.
    private bool Inputed; // A check for if the player has inputed to switch the index.
    private bool over; // A check for if the player pressed to exit the menu.

    private int bits; // Bits counter.
    private int artUnlockAmm; // Ammount of art that has been unlocked.
    private bool hasSuper; // Has super art.

    private int TotalMedalsAmm; // Total medal ammount.
    private int medalamm; // Ammount of medals gotten.

    void Start() {
        bits = PlayerPrefs.GetInt("Bits" + SaveSlot.Slot);
        Buttons[Index].Select();

        Rewinp = ReInput.players.GetPlayer(0);

        // Powers load only when this slot has saved them; otherwise the values already in
        // PowerCollectingManager stay.
        if (PlayerPrefs.HasKey("P_Right" + SaveSlot.Slot)) {
            PowerCollectingManager.Power_Right = PlayerPrefs.GetInt("P_Right" + SaveSlot.Slot);
            PowerCollectingManager.Power_Down = PlayerPrefs.GetInt("P_Down" + SaveSlot.Slot);
            PowerCollectingManager.Power_Left = PlayerPrefs.GetInt("P_Left" + SaveSlot.Slot);
        }

        SetDpadIcon();

        // A new slot gets 256 locked entries; only 106 count as buyable art.
        if (!PlayerPrefs.HasKey("ArtUnlocked" + SaveSlot.Slot))
            PlayerPrefsX.SetBoolArray("ArtUnlocked" + SaveSlot.Slot, new bool[256]);

        bool[] artUnlocked = PlayerPrefsX.GetBoolArray("ArtUnlocked" + SaveSlot.Slot);
        
        for (int i = 0; i < artUnlocked.Length; i++) {
            if (artUnlocked[i])
                artUnlockAmm++;
        }

        // {0:000} pads the count, e.g. 7 shows as "007 / 106".
        ArtAmm.text = "" + string.Format("{0:000}", artUnlockAmm) + " / " + 106 + " - Art Unlocked";

        // With the defaults, 22 * 4 - 9 * 2 = 70 medals; holding all of them unlocks the super
        // entry.
        TotalMedalsAmm = AmmountOfStages * 4 - AmmountOfBosses * 2;
        medalamm = MedalsCheck(TotalMedalsAmm);
        if (medalamm >= TotalMedalsAmm)
            hasSuper = true;
        MedalsAmmount.text = string.Format("{0:00}", medalamm) + " / " + TotalMedalsAmm + " - Medals";

        SetIcons(Index);
    }

    void Update() {
        // After the exit press, menu input stops and the map screen loads once the fade has run
        // 0.6 seconds.
        if (Rewinp.GetButtonDown("JesterDash") && !over) {
            over = true;
            Fade.SetTrigger("Fade");
        }

        if (!over) {
            Menu();
            Inp();
        }
        else {
            c += Time.deltaTime;
            if (c > 0.6f)
                SceneController.LoadMapScreen();
        }
    }

    // This function adds up the ammounts of medals recieved.
    int MedalsCheck(int totalMedals) {
        int speedG = 0;
        int speedD = 0;
        int scoreG = 0;
        int scoreD = 0;

        bool[] speedMedG = PlayerPrefsX.GetBoolArray("SpeedGotGold" + SaveSlot.Slot);
        bool[] speedMedD = PlayerPrefsX.GetBoolArray("SpeedDiaGot" + SaveSlot.Slot);
        bool[] scoreMedG = PlayerPrefsX.GetBoolArray("ScoreGotGold" + SaveSlot.Slot);
        bool[] scoreMedD = PlayerPrefsX.GetBoolArray("ScoreDiaGot" + SaveSlot.Slot);
        
        // Only indices below the speed-gold array's length are read, so the other three arrays
        // must be at least that long.
        for (int i = 0; i < totalMedals; i++) {
            if (i < speedMedG.Length) {
                if (speedMedG[i])
                    speedG++;
                if (speedMedD[i])
                    speedD++;

                if (scoreMedG[i])
                    scoreG++;
                if (scoreMedD[i])
                    scoreD++;
            }
        }

        return speedG + speedD + scoreG + scoreD;
    }

    void Menu() {
        // e.g. 12345 bits shows as "000,012,345" with the culture's group separator.
        BitsAmm.text = bits.ToString("000,000,000") + " - BITS";

        // Buttons 0 to 4 buy power types 1 to 5, button 5 buys art and button 6 buys power type 6.
        if (Index == 0) {
            CheckForBuy(1);
        }
        else if (Index == 1) {
            CheckForBuy(2);
        }
        else if (Index == 2) {
            CheckForBuy(3);
        }
        else if (Index == 3) {
            CheckForBuy(4);
        }
        else if (Index == 4) {
            CheckForBuy(5);
        }
        else if (Index == 5) { // Buys artwork
            if (Rewinp.GetButtonDown("Jump")) { // If the player presses CROSS
                NotEnoughtMoney.SetActive(false);
                if (bits >= ArtCost) {
                    BuyArt();
                }
                else
                    NotEnoughtMoney.SetActive(true);
            }
        }
        else if (Index == 6) { // Super Move
            if (Rewinp.GetButtonDown("Jump")) {
                if (hasSuper)
                    CheckForBuy(6);
            }
        }
    }

    void CheckForBuy(int type) {
        if (Rewinp.GetButtonDown("Jump")) { // If the player presses CROSS
            NotEnoughtMoney.SetActive(false);
            if (bits >= PowerCost) {
                BuyPower(type);
            }
            else
                NotEnoughtMoney.SetActive(true);
        }
    }

    void BuyPower(int type) {
        // Powers shift one slot: Down moves to Left, Right to Down, the new one takes Right and
        // the old Left is dropped.
        PowerCollectingManager.Power_Left = PowerCollectingManager.Power_Down;
        PowerCollectingManager.Power_Down = PowerCollectingManager.Power_Right;
        PowerCollectingManager.Power_Right = type;

        // Disabling first makes the popup enable again, so it restarts on repeated purchases.
        PowerGot.SetActive(false);
        PowerGot.SetActive(true);

        PowerCollectingManager.SavePower();
        SetDpadIcon();

        // Bits are read back from the save so the shown count matches what was stored.
        PlayerPrefs.SetInt("Bits" + SaveSlot.Slot, bits - PowerCost);
        bits = PlayerPrefs.GetInt("Bits" + SaveSlot.Slot);
    }

    void BuyArt() {
        // Art stops at 106 unlocks even though the saved array holds 256.
        if (artUnlockAmm >= 106) {
            AllArtGot.SetActive(true);
            return;
        }

        bool[] artUnlocked = PlayerPrefsX.GetBoolArray("ArtUnlocked" + SaveSlot.Slot);

        int firstLocked = 0;

        // The first locked entry is unlocked, so art unlocks in array order.
        for (int i = 0; i < artUnlocked.Length; i++) {
            if (!artUnlocked[i]) {
                artUnlockAmm++;
                firstLocked = i;
                break;
            }
        }

        artUnlocked[firstLocked] = true;

        ArtGot.SetActive(false);
        ArtGot.SetActive(true);

        PlayerPrefsX.SetBoolArray("ArtUnlocked" + SaveSlot.Slot, artUnlocked);

        ArtAmm.text = "" + string.Format("{0:000}", artUnlockAmm) + " / " + 106 + " Unlocked";

        PlayerPrefs.SetInt("Bits" + SaveSlot.Slot, bits - ArtCost);
        bits = PlayerPrefs.GetInt("Bits" + SaveSlot.Slot);
    }

    void SetDpadIcon() {
        // Power values index PowerIcons, so it needs an entry for every stored type; purchases
        // store 1 to 6.
        Down.sprite = PowerIcons[PowerCollectingManager.Power_Down];
        Left.sprite = PowerIcons[PowerCollectingManager.Power_Left];
        Right.sprite = PowerIcons[PowerCollectingManager.Power_Right];
    }

    void Inp() {
        float h = Rewinp.GetAxisRaw("LeftAnalogX");
        float v = Rewinp.GetAxisRaw("LeftAnalogY");

        // The d-pad overrides the analog stick.
        if (Rewinp.GetButton("D_left"))
            h = -1.0f;
        else if (Rewinp.GetButton("D_right"))
            h = 1.0f;

        if (Rewinp.GetButton("D_down"))
            v = -1.0f;
        else if (Rewinp.GetButton("D_up"))
            v = 1.0f;

        bool Changed = false;
        // Inputed allows one step per push and clears only when the stick returns inside ±0.1.
        if (v > 0.5f && !Inputed) {
            Bip.Play();
            Inputed = true;
            Index--;
            Changed = true;
        }
        else if (v < -0.5f && !Inputed) {
            Bip.Play();
            Inputed = true;
            Index++;
            Changed = true;
        }
        if (v < 0.1f && v > -0.1f) {
            Inputed = false;
        }

        if (Changed) {
            // The selection wraps at both ends.
            if (Index >= Buttons.Length)
                Index = 0;
            if (Index < 0)
                Index = Buttons.Length - 1;
            SetIcons(Index);
        }
    }

    void SetIcons(int index) {
        // Icons and Description need an entry for every button index.
        for (int i = 0; i < Icons.Length; i++)
            Icons[i].enabled = false;

        DescrpText.text = Description[index];

        // Once all medals are held, the super entry shows SuperGotDescrp instead.
        if (index == 6) {
            if (!hasSuper)
                DescrpText.text = Description[index];
            else
                DescrpText.text = SuperGotDescrp;
        }

        Icons[index].enabled = true;
        Buttons[index].Select();
    }
}
