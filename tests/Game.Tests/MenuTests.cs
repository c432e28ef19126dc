/*
 * Drives the game's menu, save, timer, cutscene, dialogue and audio components through the host,
 * one scenario per test, and checks what they write to PlayerPrefs, UI text and scene state. Each
 * test builds objects with Make, seeds PlayerPrefs and static fields, then advances frames with
 * Host.Step or Host.Run while feeding Rewired input through Press and Push. Game statics such as
 * SaveSlot.Slot, Tour.InTour or StageScore.TimeAttackMode are set by hand, since the base
 * constructor resets only the host, Rewired and PlayerPrefs. Dispose fails any test that left an
 * error in Host.Errors.
 */
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

/// <summary>Calls a state's behaviour once a frame, as the Animator does while the state plays.</summary>
public class StateUpdater : MonoBehaviour
{
    public Animator A;
    public StateMachineBehaviour B;
    /// <summary>
    /// Passes layer 0's current state info and layer index 0 on every frame. Dialog calls
    /// OnStateEnter once by hand before adding this, so the behaviour gets one enter and then one
    /// update per frame.
    /// </summary>
    void Update() { B.OnStateUpdate(A, A.GetCurrentAnimatorStateInfo(0), 0); }
}

/// <summary>
/// xUnit makes a new instance for each test and calls Dispose after it, so the error check below
/// runs once per test.
/// </summary>
public class MenuTests : HostTest, System.IDisposable
{
    /// <summary>
    /// A test whose asserts all pass still fails here if the code under test logged any error to
    /// the host during that test.
    /// </summary>
    public void Dispose() { Assert.Empty(Host.Errors); }

    /// <summary>
    /// The player is looked up again on every use, so it refers to the player created after the
    /// ReInput.Reset in the base constructor.
    /// </summary>
    static Rewired.Player P => Rewired.ReInput.players.GetPlayer(0);
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Unlike Make, the object is not built inactive, so its component gets no wiring window before
    /// it is live.
    /// </summary>
    static C New<C>() where C : Component => new GameObject().AddComponent<C>();
    static AudioSource Audio() => New<AudioSource>();
    static Text T() => New<Text>();
    /// <summary>
    /// The Animator beside the Button is needed where a test reads button animator state, such as
    /// the "Highlighted" bool checked after SelectButtonOnStart.
    /// </summary>
    static Button Btn() => new GameObject("", typeof(Button), typeof(Animator)).GetComponent<Button>();
    /// <summary>
    /// Tests pass these as panels that start hidden and later assert activeSelf to see whether the
    /// code opened them.
    /// </summary>
    static GameObject Off() { var g = new GameObject(); g.SetActive(false); return g; }
    /// <summary>
    /// Each object is named "o" plus its index, so objects in one batch can be told apart.
    /// </summary>
    static GameObject[] Objs(int n) => Enumerable.Range(0, n).Select(i => new GameObject("o" + i)).ToArray();
    /// <summary>
    /// Transform.Find returns null for a missing child name, so a wrong name throws a
    /// NullReferenceException here rather than failing an assert.
    /// </summary>
    static Text TextOf(GameObject go, string child) => go.transform.Find(child).GetComponent<Text>();

    /// <summary>
    /// Holds the button for one frame and releases it on the next, so code that reacts to a press
    /// edge or to a release sees exactly one of each. Every Press advances the host two frames,
    /// which the timing tests count in.
    /// </summary>
    static void Press(string action)
    {
        P.SetButton(action, true); Host.Step();
        P.SetButton(action, false); Host.Step();
    }

    /// <summary>
    /// The axis goes back to 0 on the second frame, so the next Push counts as a fresh movement
    /// rather than a held one. It advances two frames like Press.
    /// </summary>
    static void Push(string axis, float value)
    {
        P.SetAxis(axis, value); Host.Step();
        P.SetAxis(axis, 0); Host.Step();
    }

    // ---- 1. Save slots ----
    static SaveSlot SlotScreen()
    {
        // An EventSystem must exist for the slot buttons to be selected.
        Make<EventSystem>("events");
        var slots = Objs(3);
        foreach (var s in slots)
        {
            s.AddComponent<Button>(); s.AddComponent<Animator>();
            // Every slot gets five Text children named N, T, D, c and p, which the tests read back
            // through TextOf.
            foreach (var n in new[] { "N", "T", "D", "c", "p" }) new GameObject(n, typeof(Text)).transform.SetParent(s.transform);
        }
        // SaveSlot is wired while inactive, so every field below is set before it first runs.
        return Make<SaveSlot>("saves", x =>
        {
            x.Slots = slots; x.SlotsObject = new GameObject(); x.DificultySelect = new GameObject();
            x.MainMenu = new GameObject(); x.GoBackFade = new GameObject(); x.SureMenu = Off();
            x.Yes = Btn(); x.No = Btn(); x.MainMenuButton = Btn(); x.Bip = Audio();
            x.DificultyText = T(); x.DificultyDescr = T();
            // There are six colours and six descriptions, one per difficulty index. The NORMAL
            // screen shows "d2", so NORMAL is index 2.
            x.DificultyColor = new Color[6]; x.DificultyDescription = new[] { "d0", "d1", "d2", "d3", "d4", "d5" };
            // The UI input module starts disabled. The first slot test expects it to be enabled
            // again once a difficulty has been confirmed.
            x.UiInput = new GameObject().AddComponent<Rewired.Integration.UnityUI.RewiredStandaloneInputModule>();
            x.UiInput.enabled = false;
        });
    }

    [Fact]
    public void Job01_SaveSlots_PickANewSlotAndChooseItsDifficulty()
    {
        var ss = SlotScreen();
        // The first frame fills in the slots. An unused slot shows its number, "---" for play time
        // and difficulty, and an empty percentage.
        Host.Step(); Assert.Equal(new[] { "#0", "PLAY TIME: ---", "---", "" }, new[] { "N", "T", "D", "p" }.Select(n => TextOf(ss.Slots[0], n).text));
        // A push of -1 on LeftAnalogY moves the cursor from slot 0 to slot 1.
        Push("LeftAnalogY", -1); Assert.Equal(1, SaveSlot.Slot);
        // Picking an unused slot marks it used at once and opens the difficulty choice at EASY,
        // before any difficulty is confirmed.
        Press("Jump"); Assert.Equal("EASY", ss.DificultyText.text);
        Assert.Equal(new[] { false, true, false }, PlayerPrefsX.GetBoolArray("SlotUsed")[..3]);
        // One push right moves EASY (index 1) to NORMAL (index 2), which is why the description
        // reads "d2".
        Push("LeftAnalogX", 1); Assert.Equal("NORMAL", ss.DificultyText.text);
        Assert.Equal("d2", ss.DificultyDescr.text);
        // Difficulty is stored per slot under "Dificulty" plus the slot number, here 1.
        Press("Jump"); Assert.Equal(2, PlayerPrefs.GetInt("Dificulty1"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastSlotUsed"));
        Assert.True(ss.MainMenu.activeSelf && !ss.DificultySelect.activeSelf && ss.UiInput.enabled);
    }

    [Fact]
    public void Job01_SaveSlots_ShowASavedSlotThenDeleteItWithItsKeysAndGoBackToTheTitle()
    {
        PlayerPrefsX.SetBoolArray("SlotUsed", new[] { false, true, false });
        // Slot 1 gets a full record and slot 0 gets only "Bits0", so the delete below can be
        // checked to touch slot 1's keys only.
        PlayerPrefs.SetFloat("LocalGameTime1", 3725); PlayerPrefsX.SetBool("GameBeat1", true); PlayerPrefs.SetInt("Dificulty1", 4);
        PlayerPrefs.SetInt("Bits1", 900); PlayerPrefs.SetInt("Bits0", 500); PlayerPrefs.SetFloat("InStageTime1", 500);
        PlayerPrefs.SetFloat("OverAllTimer1", 900);
        TitleScreenMusic.EndFast = false;
        var ss = SlotScreen();
        // 3725 seconds is 1 h (3600) + 2 min (120) + 5 s, shown as "01h : 02m : 05s". Difficulty 4
        // shows "VERY HARD", and GameBeat1 shows "CLEAR!".
        Host.Step(); Assert.Equal(new[] { "PLAY TIME: 01h : 02m : 05s", "VERY HARD", "CLEAR!", "25%" }, new[] { "T", "D", "c", "p" }.Select(n => TextOf(ss.Slots[1], n).text));
        Push("LeftAnalogY", -1);
        // AttackHeavy on a used slot opens the confirmation menu instead of loading the slot.
        Press("AttackHeavy"); Assert.True(ss.SureMenu.activeSelf);
        // Jump with the default focus closes the menu and "Bits1" is still there, so the default
        // answer keeps the save.
        Press("Jump"); Assert.False(ss.SureMenu.activeSelf);
        Assert.True(PlayerPrefs.HasKey("Bits1"));

        Press("AttackHeavy");
        // Moving left shifts focus to the other answer. The Jump after it deletes.
        Push("LeftAnalogX", -1);
        // Deletion removes slot 1's keys while slot 0's "Bits0" stays, and it clears the slot's
        // used flag and its play-time text.
        Press("Jump"); Assert.False(PlayerPrefs.HasKey("Bits1") || PlayerPrefs.HasKey("GameBeat1") || PlayerPrefs.HasKey("InStageTime1"));
        Assert.True(PlayerPrefs.HasKey("Bits0"));
        Assert.False(PlayerPrefsX.GetBoolArray("SlotUsed")[1]);
        Assert.Equal("PLAY TIME: ---", TextOf(ss.Slots[1], "T").text);
        // Deleting also sets TitleScreenMusic.EndFast before the return to the title screen.
        Assert.True(TitleScreenMusic.EndFast);
        // No scene is active at 1.9 s and TitleScreen is by 2.1 s, so the reload comes somewhere
        // in between.
        Host.Run(1.9f); Assert.Equal("", Scene);
        Host.Run(0.2f); Assert.Equal("TitleScreen", Scene);
        // A fresh TimeControl then starts below 1 second, so the seeded OverAllTimer1 of 900 is
        // not carried into the new save.
        Make<TimeControl>("new save's stage");
        Host.Step(); Assert.True(TimeControl.OverAllGameTime < 1f);
    }

    [Fact]
    public void SaveSlots_DifficultyClampsAtBothEnds()
    {
        var ss = SlotScreen();
        Host.Step();
        Press("Jump");
        // Six pushes right from EASY stop at CHALLENGE (index 5) and seven pushes left stop at
        // CASUAL (index 0). Extra pushes past either end leave the level where it is.
        for (int i = 0; i < 6; i++) Push("LeftAnalogX", 1);
        Assert.Equal("CHALLENGE", ss.DificultyText.text);
        for (int i = 0; i < 7; i++) Push("LeftAnalogX", -1);
        Assert.Equal("CASUAL", ss.DificultyText.text);
    }

    [Fact]
    public void SaveSlots_WrappingAndPickingInOneFrameKeepsTheSlotInRange()
    {
        SlotScreen();
        Host.Step();
        // Up and Jump arrive in the same frame: up from slot 0 wraps to slot 2 of 3, and the pick
        // then lands on slot 2, not on an index past the end.
        P.SetAxis("LeftAnalogY", 1); P.SetButton("Jump", true);
        Host.Step(); Assert.Equal(2, SaveSlot.Slot);
        Assert.True(PlayerPrefsX.GetBoolArray("SlotUsed")[2]);
    }

    // ---- 2. Difficulty ----
    static float[] Multipliers => new[] { Dificulty.DamageMultiplier, Dificulty.AttackMultiplier, Dificulty.EnergyLossMultiplier, Dificulty.EnergyGainMultiplier };

    [Fact]
    public void Job02_Difficulty_SavedLevelSetsTheMultipliersTheButtonRaisesItAndHardObjectsGo()
    {
        // These statics persist between tests, so each test sets them explicitly.
        SaveSlot.Slot = 1; Tour.InTour = false;
        PlayerPrefs.SetInt("Dificulty1", 4);
        var es = Make<EventSystem>("events");
        Make<Dificulty>("difficulty");
        var button = Make<InGameDificultyButton>("difiButton", x => { x.EventSys = es; x.DifiText = x.gameObject.AddComponent<Text>(); x.gameObject.AddComponent<Button>(); });
        var easyOnly = Make<DestroyIfDificulty>("easyOnly");
        // A stored 4 gives Harder with multipliers {2, 1.1, 1.5, 1}. The easy-only object is
        // destroyed, and a destroyed Unity object compares as false.
        Host.Step(); Assert.Equal(DificultyLevel.Harder, Dificulty.Level);
        Assert.Equal(new[] { 2f, 1.1f, 1.5f, 1f }, Multipliers);
        Assert.Equal("[ VERY HARD ]", button.DifiText.text);
        Assert.False(easyOnly);

        // A push with no button selected leaves the level unchanged. The push only has an effect
        // once the difficulty button holds focus.
        Push("LeftAnalogX", 1); Assert.Equal(DificultyLevel.Harder, Dificulty.Level);
        button.GetComponent<Button>().Select();
        Push("LeftAnalogX", 1);
        Push("LeftAnalogX", 1); Assert.Equal(DificultyLevel.Challange, Dificulty.Level);
        // At Challange the multipliers become {5, 1.3, 2.5, 1.1} and the button text follows.
        Assert.Equal(new[] { 5f, 1.3f, 2.5f, 1.1f }, Multipliers);
        Assert.Equal("[ CHALLENGE ]", button.DifiText.text);
    }

    [Fact]
    public void Difficulty_MissingKeyStoresNormalAndOutOfRangeKeepsTheLevel()
    {
        SaveSlot.Slot = 2; Tour.InTour = false;
        // Before any Dificulty component runs, the object survives at the current level.
        var keep = Make<DestroyIfDificulty>("keep");
        Host.Step(); Assert.True(keep);
        // Level is set to Easy first, so the checks below show what Dificulty itself decides.
        Dificulty.Level = DificultyLevel.Easy;
        Make<Dificulty>("difficulty");
        // With no "Dificulty2" key, Dificulty writes 2 and sets Normal.
        Host.Step(); Assert.Equal(2, PlayerPrefs.GetInt("Dificulty2"));
        Assert.Equal(DificultyLevel.Normal, Dificulty.Level);

        // A stored 9 is outside the enum's range, so Level stays at the Easy set beforehand, with
        // Easy's damage multiplier of 0.3.
        PlayerPrefs.SetInt("Dificulty2", 9);
        Dificulty.Level = DificultyLevel.Easy;
        Make<Dificulty>("difficulty2");
        Host.Step(); Assert.Equal(DificultyLevel.Easy, Dificulty.Level);
        Assert.Equal(0.3f, Dificulty.DamageMultiplier);
    }

    // ---- 3. Stats ----
    static void SeedStats(int slot)
    {
        PlayerPrefsX.SetBool("GameBeat" + slot, true);
        // 53 of 256 art flags are on. Three tour flags are true and BossRush is false, so 3 of 4
        // tours count.
        PlayerPrefsX.SetBoolArray("ArtUnlocked" + slot, Enumerable.Range(0, 256).Select(i => i < 53).ToArray());
        foreach (var k in new[] { "StageRush", "TourJourney", "TourElectric" }) PlayerPrefsX.SetBool(k + slot, true);
        PlayerPrefsX.SetBool("BossRush" + slot, false);
        // 22 of 55 speed-gold and 13 of 55 speed-diamond flags are set. Both score-medal arrays
        // are all false.
        PlayerPrefsX.SetBoolArray("SpeedGotGold" + slot, Enumerable.Range(0, 55).Select(i => i < 22).ToArray());
        PlayerPrefsX.SetBoolArray("SpeedDiaGot" + slot, Enumerable.Range(0, 55).Select(i => i < 13).ToArray());
        PlayerPrefsX.SetBoolArray("ScoreGotGold" + slot, new bool[55]); PlayerPrefsX.SetBoolArray("ScoreDiaGot" + slot, new bool[55]);
    }

    static StatsMenu Stats() => Make<StatsMenu>("stats", x =>
    {
        x.Fade = New<Animator>(); x.Menu = new GameObject(); x.InitialGameCompletionPercentage = 1;
        x.TotalPercent = T(); x.TotalTime = T(); x.FileTime = T(); x.StageTime = T(); x.Art = T(); x.TourTex = T(); x.bugg = T();
        // Each medal display has 22 objects, and the test expects gold index 21 and diamond index
        // 12 to be the last ones lit.
        x.SpeedGold = Objs(22); x.SpeedDia = Objs(22); x.ScoreGold = Objs(22); x.ScoreDia = Objs(22);
    });

    [Fact]
    public void Job03_Stats_ShowToursArtMedalsAndCompletionThenLeaveToTheMap()
    {
        SaveSlot.Slot = 0;
        SeedStats(0);
        PlayerPrefs.SetFloat("LocalGameTime0", 3725);
        var stats = Stats();
        Host.Step(); Assert.Equal("TOUR RUNS COMPLETED: 3/4", stats.TourTex.text);
        // The 53 unlocked pieces show zero-padded to three digits, over a fixed 106.
        Assert.Equal("ARTWORK COLLECTED: 053 / 106 Unlocked", stats.Art.text);
        Assert.Equal("TOTAL COMPLETION: 69%", stats.TotalPercent.text);
        Assert.Equal("PLAY TIME IN THIS SAVE: 01h : 02m : 05s", stats.FileTime.text);
        Assert.True(stats.SpeedGold[21].activeSelf && stats.SpeedDia[12].activeSelf);
        // Diamond flags 0–12 are on and 13 is off, so object 13 stays hidden.
        Assert.False(stats.SpeedDia[13].activeSelf);

        // JesterDash starts the fade, and the map scene is loaded within 0.6 s.
        Press("JesterDash"); Assert.True(stats.Fade.GetBool("Fade"));
        Host.Run(0.6f); Assert.Equal("[MainMenu]", Scene);
    }

    [Fact]
    public void Stats_TimeHundredthsAreCutNotRoundedTo100()
    {
        // 75.996 s is 1 min 15.996 s. Its hundredths are 99.6, cut to 99, where rounding would
        // give 100.
        Assert.Equal("01 : 15 : 99", StatsMenu.GetTime(75.996f));
    }

    [Fact]
    public void Stats_MissingMedalsCountAsNoneAndMissingToursAreStoredFalse()
    {
        // Slot 3 has no keys at all, so every count is zero. The missing BossRush key is written
        // as false rather than left absent.
        SaveSlot.Slot = 3;
        var stats = Stats();
        Host.Step(); Assert.Equal("TOTAL COMPLETION: 0%", stats.TotalPercent.text);
        Assert.True(PlayerPrefs.HasKey("BossRush3"));
        Assert.False(PlayerPrefsX.GetBool("BossRush3"));
    }

    // ---- 4. Shop ----
    static Shop ShopScreen()
    {
        Make<EventSystem>("events");
        return Make<Shop>("shop", x =>
        {
            // Seven items: indices 5 and 6 are described as "art" and "super", and the rest are
            // powers.
            x.Buttons = Enumerable.Range(0, 7).Select(i => Btn()).ToArray();
            x.Icons = Enumerable.Range(0, 7).Select(i => New<Image>()).ToArray();
            x.PowerIcons = Enumerable.Range(0, 7).Select(i => new Sprite("p" + i)).ToArray();
            x.Description = new[] { "a", "b", "c", "d", "e", "art", "super" };
            x.DescrpText = T(); x.ArtAmm = T(); x.BitsAmm = T(); x.MedalsAmmount = T();
            x.Fade = New<Animator>(); x.Bip = Audio();
            x.Left = New<Image>(); x.Down = New<Image>(); x.Right = New<Image>();
            x.NotEnoughtMoney = Off(); x.PowerGot = Off(); x.ArtGot = Off(); x.AllArtGot = Off();
        });
    }

    [Fact]
    public void Job04_Shop_BuyAPowerWithBitsRefuseArtWhenShortThenLeave()
    {
        SaveSlot.Slot = 0;
        // The power levels are static and survive between tests, so they are zeroed here.
        PowerCollectingManager.Power_Right = PowerCollectingManager.Power_Down = PowerCollectingManager.Power_Left = 0;
        PlayerPrefs.SetInt("Bits0", 2500);
        // 35 gold plus 35 diamond speed medals make the 70 shown. Score medals add none.
        var medals = Enumerable.Range(0, 55).Select(i => i < 35).ToArray();
        PlayerPrefsX.SetBoolArray("SpeedGotGold0", medals); PlayerPrefsX.SetBoolArray("SpeedDiaGot0", medals);
        PlayerPrefsX.SetBoolArray("ScoreGotGold0", new bool[55]); PlayerPrefsX.SetBoolArray("ScoreDiaGot0", new bool[55]);
        var shop = ShopScreen();
        // The bits are padded to nine digits in groups of three.
        Host.Step(); Assert.Equal("000,002,500 - BITS", shop.BitsAmm.text);
        Assert.Equal("70 / 70 - Medals", shop.MedalsAmmount.text);
        Assert.Equal("000 / 106 - Art Unlocked", shop.ArtAmm.text);

        // Jump on the first item buys level 1 of the Right power for 1000 bits (2500 → 1500),
        // saves it under "P_Right0" and shows sprite "p1".
        Press("Jump"); Assert.Equal(1, PowerCollectingManager.Power_Right);
        Assert.Equal(1, PlayerPrefs.GetInt("P_Right0"));
        Assert.Equal(1500, PlayerPrefs.GetInt("Bits0"));
        Assert.Equal("p1", shop.Right.sprite.name);
        Assert.True(shop.PowerGot.activeSelf);

        // Five pushes down from index 0 reach index 5, the art item.
        for (int i = 0; i < 5; i++) Push("LeftAnalogY", -1);
        Assert.Equal("art", shop.DescrpText.text);
        // Art costs more than the 1500 bits left, so the purchase is refused with no bits taken
        // and no art unlocked.
        Press("Jump"); Assert.True(shop.NotEnoughtMoney.activeSelf);
        Assert.Equal(1500, PlayerPrefs.GetInt("Bits0"));
        Assert.DoesNotContain(true, PlayerPrefsX.GetBoolArray("ArtUnlocked0"));
        Push("LeftAnalogY", -1);
        Press("Jump"); Assert.Equal(6, PowerCollectingManager.Power_Right);
        // By the second Jump on the super item the bits have dropped by 1000, from 1500 to 500.
        Press("Jump"); Assert.Equal(500, PlayerPrefs.GetInt("Bits0"));

        Press("JesterDash");
        Host.Run(0.6f); Assert.Equal("[MainMenu]", Scene);
    }

    [Fact]
    public void Shop_ListWrapsArtUnlocksInOrderAndStopsAt106()
    {
        SaveSlot.Slot = 0;
        PlayerPrefs.SetInt("Bits0", 20000);
        var art = new bool[256]; art[0] = true;
        PlayerPrefsX.SetBoolArray("ArtUnlocked0", art);
        var shop = ShopScreen();
        Host.Step();
        // Up from index 0 wraps to 6 ("super"), and down from 6 wraps back to 0 ("a").
        Push("LeftAnalogY", 1); Assert.Equal("super", shop.DescrpText.text);
        Push("LeftAnalogY", -1); Assert.Equal("a", shop.DescrpText.text);
        Push("LeftAnalogY", 1); Push("LeftAnalogY", 1);
        // Two ups from 0 reach index 5 (art). Index 0 is already unlocked, so the next piece in
        // order, index 1, is unlocked for 5000 bits (20000 → 15000).
        Press("Jump"); Assert.Equal(new[] { true, true, false }, PlayerPrefsX.GetBoolArray("ArtUnlocked0")[..3]);
        Assert.Equal(15000, PlayerPrefs.GetInt("Bits0"));

        // With all 106 pieces unlocked, a purchase shows AllArtGot and index 106 stays false.
        PlayerPrefsX.SetBoolArray("ArtUnlocked0", Enumerable.Range(0, 256).Select(i => i < 106).ToArray());
        shop = ShopScreen();
        Host.Step();
        Push("LeftAnalogY", 1); Push("LeftAnalogY", 1);
        Press("Jump"); Assert.True(shop.AllArtGot.activeSelf);
        Assert.False(PlayerPrefsX.GetBoolArray("ArtUnlocked0")[106]);
    }

    // ---- 5. Gallery ----
    [Fact]
    public void Job05_Gallery_BrowseUnlockedAndLockedArtWithWrapThenLeave()
    {
        SaveSlot.Slot = 0;
        // Only piece 1 is unlocked, among three ArtData children.
        var art = new bool[256]; art[1] = true;
        PlayerPrefsX.SetBoolArray("ArtUnlocked0", art);
        var holder = new GameObject();
        foreach (var o in Objs(3))
        {
            var d = o.AddComponent<ArtData>();
            d.Title = "Title"; d.Description = "Description";
            o.transform.SetParent(holder.transform);
        }
        var g = Make<Gallery>("gallery", x => { x.ArtObj = holder; x.Description = T(); x.ArtBox = T(); x.UnlockedAmmount = T(); x.LockedIcon = new GameObject(); x.Fade = New<Animator>(); x.Bip = Audio(); });
        // Piece 0 is shown first and is locked, so the description reads "LOCKED" and the locked
        // icon is on.
        Host.Step(); Assert.Equal("001 / 3 Unlocked", g.UnlockedAmmount.text);
        Assert.Equal("LOCKED", g.Description.text);
        Assert.True(g.LockedIcon.activeSelf);
        // Moving right shows child 1 with its title and description joined by a newline.
        Push("LeftAnalogX", 1); Assert.True(holder.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Title\nDescription", g.Description.text);
        Assert.False(g.LockedIcon.activeSelf);
        Push("LeftAnalogX", -1);
        // Two lefts from piece 1 go to 0 and then wrap to 2, and the previous child is hidden.
        Push("LeftAnalogX", -1); Assert.Equal("Art #2", g.ArtBox.text);
        Assert.False(holder.transform.GetChild(1).gameObject.activeSelf);

        Press("JesterDash");
        Host.Run(0.6f); Assert.Equal("[MainMenu]", Scene);
    }

    // ---- 6. Credits ----
    [Fact]
    public void Job06_Credits_ShowEachEntryInTurnFadeTheMusicThenLoadTheNextScene()
    {
        // Every Step advances 0.5 s. Timeline: nothing by 3.5 s, entry 0 at 4.0, nothing at 7.0,
        // entry 1 at 8.5 with volume still 1, entry 2 at 13.0 with volume 0, an empty scene at
        // 17.0, and TitleScreen at 17.5.
        Host.FrameTime = 0.5f;
        var obj = Objs(3);
        var music = Audio();
        Make<CreditsControl>("credits", x => { x.Obj = obj; x.Music = music; x.NextScene = "TitleScreen"; });
        Host.Run(3.5f); Assert.DoesNotContain(obj, o => o.activeSelf);
        Host.Step(); Assert.True(obj[0].activeSelf);
        Host.Run(3f); Assert.DoesNotContain(obj, o => o.activeSelf);
        Host.Run(1.5f); Assert.True(obj[1].activeSelf);
        Assert.Equal(1f, music.volume);
        Host.Run(4.5f); Assert.True(obj[2].activeSelf);
        Assert.Equal(0f, music.volume);
        Host.Run(4f); Assert.Equal("", Scene);
        Host.Step(); Assert.Equal("TitleScreen", Scene);
    }

    [Fact]
    public void Credits_JumpSkipsAtOnce()
    {
        // With no entries at all, Jump loads the next scene within one frame.
        Make<CreditsControl>("credits", x => { x.Obj = new GameObject[0]; x.Music = Audio(); x.NextScene = "TitleScreen"; });
        Host.Step();
        P.SetButton("Jump", true);
        Host.Step(); Assert.Equal("TitleScreen", Scene);
    }

    // ---- 7. World map and 8. stage medal menu ----
    static WorldMapControl Map(bool[] unlocked, out StageScore score)
    {
        SaveSlot.Slot = 0;
        PlayerPrefsX.SetBoolArray("StagesUnlocked0", unlocked);
        // The four points sit 10 units apart along x.
        var points = Objs(4).Select((o, i) => { o.transform.position = new Vector3(10 * i, 0, 0); return o.transform; }).ToArray();
        var sc = score = Make<StageScore>("score", x =>
        {
            x.StageMenu = Off(); x.StageMenuInitialButton = Btn(); x.StageName = T();
            // Only stage 3 has targets: 75.5 s shows as "01 : 15 : 50" and 60 s as "01 : 00 : 00".
            x.SpeedTargetGold = new[] { 0, 0, 0, 75.5f }; x.SpeedTargetDia = new[] { 0, 0, 0, 60f };
            x.ScoreTargetGold = new[] { 0, 0, 0, 12000f }; x.ScoreTargetDia = new[] { 0, 0, 0, 99f };
            x.SpeedTimeForGoldText = T(); x.SpeedTimeForDiaText = T(); x.ScoreForGoldText = T(); x.ScoreForDiaText = T();
            x.SpeedPersonalBestText = T(); x.ScorePersonalBestText = T();
            var i = Objs(8);
            x.GoldSpeedMedalIcon = i[0]; x.GoldSpeedMedalGotIcon = i[1]; x.DiaSpeedMedalIcon = i[2]; x.DiaSpeedMedalGotIcon = i[3];
            x.GoldScoreMedalIcon = i[4]; x.GoldScoreMedalGotIcon = i[5]; x.DiaScoreMedalIcon = i[6]; x.DiaScoreMedalGotIcon = i[7];
            x.gameObject.AddComponent<MedalsControl>(); x.gameObject.AddComponent<NoMedalsEmptyScript>();
            // The score component stays disabled until its WorldMap field is assigned below.
            x.enabled = false;
        });
        var map = Make<WorldMapControl>("map", x =>
        {
            x.Cam = new GameObject().transform; x.Fark = new GameObject().transform; x.FarkIconAnim = New<Animator>();
            x.Points = points; x.StageNameObject = New<TextMeshPro>(); x.LevelName = new[] { "Stage A", "Stage B", "Stage C", "Stage D" };
            x.CamAnimator = New<Animator>();
            x.MoveFark = Audio(); x.ClickStage = Audio(); x.MusicSource = Audio();
            x.MusicIntro = new AudioClip("intro", 5); x.MusicLoop = new AudioClip("loop", 20); x.ElementsToDisable = new GameObject[0];
            x.Game = Make<GameProgressVariables>("game", g => { g.IsWorldMap = true; g.isInLevel = false; });
            x.NAME00FM = new[] { "A1", "A2" }; x.NAME01FMD = new[] { "B1", "B2" }; x.NAME02HIGHWAY = new[] { "D1", "D2" };
            x.LevelIndexes = new[] { "[S0]", "[S1]", "[S2]", "[S3]" }; x.LevelIndexesNoCut = new[] { "[S0nc]", "[S1nc]", "[S2nc]", "[S3nc]" };
            x.HasCutscene = new bool[4];
            x.DirNext = x.DirBack = Enumerable.Repeat(MapInputDirection.Right, 4).ToArray();
            x.Score = sc;
            x.ExtrasMenu = Off(); x.ExtraMainButton = Btn(); x.GallText = T(); x.TourText = T(); x.StatsText = T(); x.LockedSource = Audio();
        });
        sc.WorldMap = map;
        sc.enabled = true;
        return map;
    }

    [Fact]
    public void Job07_WorldMap_MoveBetweenUnlockedStagesUseTheExtrasMenuThenEnterAStage()
    {
        // InTour is set true first, so the check after the first frame shows that the map clears
        // it.
        Tour.InTour = true;
        var map = Map(new[] { true, true, true, false }, out _);
        var clouds = Make<CloudsOverlay>("clouds", x => { x.world = map; x.CloudsThreshold = 2; x.gameObject.AddComponent<Animator>(); });
        Make<BackToWorldMap>("back", x => x.world = map);
        Host.Step(); Assert.False(Tour.InTour);
        // Stage 3 is locked, so its point is hidden and navigation skips it.
        Assert.False(map.Points[3].gameObject.activeSelf);
        Assert.Equal("Stage A", map.StageNameObject.text);
        P.SetButton("LockOn", true);
        // While LockOn is held, R1_Tap is true on the first frame only and R1 stays true.
        Host.Step(); Assert.True(map.R1_Tap && map.R1);
        Host.Step(); Assert.True(map.R1 && !map.R1_Tap);
        P.SetButton("LockOn", false);
        Push("LeftAnalogX", 1); Assert.Equal("Stage B", map.StageNameObject.text);
        Assert.False(clouds.GetComponent<Animator>().GetBool("Away"));
        // Index 2 meets the clouds threshold of 2, so the clouds animator gets "Away".
        Push("LeftAnalogX", 1); Assert.Equal(2, map.Index);
        Assert.True(clouds.GetComponent<Animator>().GetBool("Away"));
        // Right from index 2 wraps to 0 because stage 3 is locked, and left from 0 comes back to
        // 2.
        Push("LeftAnalogX", 1); Assert.Equal(0, map.Index);
        Push("LeftAnalogX", -1); Assert.Equal(2, map.Index);
        Push("LeftAnalogX", -1);

        // The extras menu opens with the map disabled. The gallery is locked, so choosing it plays
        // the locked sound once and keeps the menu open.
        Press("AttackHeavy"); Assert.True(map.ExtrasMenu.activeSelf);
        Assert.False(map.enabled);
        Assert.Equal("LOCKED", map.GallText.text);
        map.GoToExtraMenu(1);
        Assert.Equal(1, map.LockedSource.PlayCount);
        Assert.True(map.ExtrasMenu.activeSelf);
        Press("JesterDash"); Assert.False(map.ExtrasMenu.activeSelf);
        Assert.True(map.enabled);

        // At index 1 with no cutscene, the next-level name is the first NAME01FMD entry. The
        // loading screen and LevelIndexes[1] load between 1.1 and 1.3 s.
        Press("Jump"); Assert.True(map.CamAnimator.GetBool("Go"));
        Assert.Equal("B1", map.Game.NextLevelNameLeft_A);
        Host.Run(1.1f); Assert.Equal("", Scene);
        Host.Run(0.2f); Assert.Equal(new[] { "[LoadingScreen]", "[S1]" }, SceneManager.LoadedScenes);
        Assert.Equal(1, WorldMapControl.ThisStageOnMap);
    }

    [Fact]
    public void WorldMap_IgnoresJumpInTheFirstMomentAndCutsceneStagesLoadDirectly()
    {
        var map = Map(new[] { true, true, false, false }, out _);
        map.HasCutscene[0] = true;
        P.SetButton("Jump", true);
        // A Jump held during the first 0.05 s is ignored, so a press carried over from the last
        // scene does not enter a stage.
        Host.Run(0.05f); Assert.False(map.go);
        P.SetButton("Jump", false);
        Host.Run(0.2f);
        Press("Jump"); Assert.True(map.go);
        // Stage 0 has a cutscene, so only its LevelIndexes name loads, with no loading screen.
        Host.Run(1.3f); Assert.Equal(new[] { "[S0]" }, SceneManager.LoadedScenes);
    }

    [Fact]
    public void Job08_StageMedalMenu_ShowsTargetsAndMedalsForABeatenStageAndTimeAttackStartsIt()
    {
        // Stage 3 is marked beaten and has speed gold. "StageJustPlayed0" = 3 makes the map start
        // on index 3.
        var flags = new bool[55]; flags[3] = true;
        PlayerPrefsX.SetBoolArray("StagesBeaten0", flags);
        PlayerPrefsX.SetBoolArray("SpeedGotGold0", flags);
        PlayerPrefs.SetInt("StageJustPlayed0", 3);
        var map = Map(new[] { true, true, true, true }, out var score);
        Host.Run(0.2f); Assert.Equal(3, map.Index);
        Press("Jump"); Assert.True(score.StageMenu.activeSelf);
        Assert.False(map.enabled);
        Assert.Equal("Stage D", score.StageName.text);
        Assert.Equal("01 : 15 : 50", score.SpeedTimeForGoldText.text);
        Assert.Equal("01 : 00 : 00", score.SpeedTimeForDiaText.text);
        Assert.Equal("12,000 PTS", score.ScoreForGoldText.text);
        // The diamond score target shows as N/A and StageScore.NoScore is set, so the best score
        // reads 00.
        Assert.StartsWith("N/A", score.ScoreForDiaText.text);
        Assert.True(StageScore.NoScore);
        Assert.Equal("BEST: 00 PTS", score.ScorePersonalBestText.text);
        Assert.True(score.GoldSpeedMedalGotIcon.activeSelf && !score.GoldSpeedMedalIcon.activeSelf);
        Assert.False(score.DiaSpeedMedalGotIcon.activeSelf);

        Press("JesterDash"); Assert.False(score.StageMenu.activeSelf);
        Assert.True(map.enabled);
        map.enabled = false;
        // OpenMenu and GoToStage are called directly on a disabled map. GoToStage(false) sets
        // time-attack mode and loads the LevelIndexesNoCut name.
        score.OpenMenu();
        score.GoToStage(false);
        Assert.True(StageScore.TimeAttackMode);
        Assert.False(score.StageMenu.activeSelf);
        Host.Run(1.3f); Assert.Equal("[S3nc]", Scene);
        // TimeAttackMode is static, so it is cleared to keep it out of later tests.
        StageScore.TimeAttackMode = false;
    }

    // ---- 9. Stage clock ----
    [Fact]
    public void Job09_StageClock_CountsUnpausedRealTimeAndTheFiveButtonComboQuits()
    {
        // Each Step is 0.25 s. The pad added here is disabled on the first frame and enabled on
        // the second.
        Host.FrameTime = 0.25f;
        LevelProgressControl.LevelOver = false; GameProgressVariables.LvlIndex = -1;
        var pad = new Rewired.Controller();
        P.controllers.AddController(pad);
        var timer = Make<StageTimer>("timer", x => x.timerLabel = x.gameObject.AddComponent<Text>());
        Host.Step(); Assert.False(pad.enabled);
        Host.Step(); Assert.True(pad.enabled);
        // The two earlier steps (0.5 s) plus 75 s make 75.5 s, shown as "01 : 15 : 50".
        Host.Run(75f); Assert.Equal("01 : 15 : 50", timer.timerLabel.text);
        Assert.Equal(75.5f, StageTimer.StageTime);
        // A frame at time scale 0 adds nothing to the stage time.
        Time.timeScale = 0;
        Host.Step();
        Time.timeScale = 1;
        Assert.Equal(75.5f, StageTimer.StageTime);

        // With all five buttons held and LvlIndex at -1, the first frame leaves the scene empty.
        // After LvlIndex is set to 3, the next frame is on the map.
        foreach (var b in new[] { "JesterDash", "AttackHeavy", "Parry", "LockOn", "Start" }) P.SetButton(b, true);
        Host.Step(); Assert.Equal("", Scene);
        GameProgressVariables.LvlIndex = 3;
        Host.Step(); Assert.Equal("[MainMenu]", Scene);
    }

    // ---- 10. Play time and time scale ----
    [Fact]
    public void Job10_PlayTimeAndTimeScale_TimersSaveHitLagAndSlowDownRestoreAndTimerScreensShow()
    {
        Host.FrameTime = 0.25f;
        SaveSlot.Slot = 0;
        PlayerPrefs.SetFloat("TotalGameTime", 100); PlayerPrefs.SetFloat("InStageTime0", 20);
        Make<PlayTime>("playtime");
        Make<TimeControl>("time");
        // 10 s of frames adds 10 to each stored timer: 100 → 110 and 20 → 30.
        Host.Run(10f);
        PlayTime.SaveTime();
        Assert.Equal(110f, PlayerPrefs.GetFloat("TotalGameTime"));
        Assert.Equal(30f, PlayerPrefs.GetFloat("InStageTime0"));

        Host.FrameTime = 0.05f;
        // A 0.1 s hit lag at 0.05 s frames holds time scale at 0 for two frames and restores 1 on
        // the third.
        TimeControl.HitLag(0.1f);
        Host.Run(0.1f); Assert.Equal(0f, Time.timeScale);
        Host.Step(); Assert.Equal(1f, Time.timeScale);
        Host.FrameTime = 0.25f;
        // A 0.5 s slow-down to 0.01 lasts two 0.25 s frames, and the next frame restores 1.
        TimeControl.SlowDown(0.5f, 0.01f);
        Host.Run(0.5f); Assert.Equal(0.01f, Time.timeScale);
        Host.Step(); Assert.Equal(1f, Time.timeScale);

        SceneController.LoadSceneViaName("Results");
        // RestoreTime brings the half time scale back to 1 on its first frame.
        Time.timeScale = 0.5f;
        PlayerPrefs.SetFloat("OverAllTimer0", 125.5f);
        PlayerPrefs.SetFloat("TotalGameTime", 3725); PlayerPrefs.SetFloat("LocalGameTime0", 0); PlayerPrefs.SetFloat("InStageTime0", 61.9f);
        var set = Make<SetTimer>("settimer", x => x.timer = x.gameObject.AddComponent<Text>());
        var end = Make<EndTimer>("endtimer", x => x.maintext = x.gameObject.AddComponent<Text>());
        Make<RestoreTime>("restore");
        Host.Step(); Assert.Equal(1f, Time.timeScale);
        // 125.5 s is 2 min 5.50 s, and the timer is reset to 0 once shown. On the end screen, 61.9
        // s shows as 00h 01m 01s.
        Assert.Equal("GAME TIME: 02 : 05 : 50", set.timer.text);
        Assert.Equal(0f, PlayerPrefs.GetFloat("OverAllTimer0"));
        Assert.Equal("TOTAL PLAY TIME: 01h : 02m : 05s\nPLAY TIME IN THIS SAVE: 00h : 00m : 00s\n\nSTAGE TIME IN THIS SAVE: 00h : 01m : 01s", end.maintext.text);
    }

    [Fact]
    public void PlayTime_APickedSlotsPlayTimeIsCountedAndSavedByTheMap()
    {
        // In-stage counting is turned off first, so picking a slot adds time only to that slot's
        // local time.
        PlayTime.StartInStageTime(false);
        PlayerPrefsX.SetBoolArray("SlotUsed", new[] { true, false, false });
        PlayerPrefs.SetFloat("LocalGameTime0", 50); PlayerPrefs.SetFloat("InStageTime0", 20);
        Host.FrameTime = 0.25f;
        SlotScreen();
        Make<PlayTime>("playtime");
        Host.Step();
        Press("Jump");
        Host.Run(10f);
        PlayTime.SaveTime();
        // Slot 0 is used, so Jump loads its 50 s, and about 10 s more is saved as 60. InStageTime0
        // stays at 20.
        Assert.Equal(60f, PlayerPrefs.GetFloat("LocalGameTime0"), 0);
        Assert.Equal(20f, PlayerPrefs.GetFloat("InStageTime0"));
    }

    [Fact]
    public void PlayTime_ANewScenesPlayTimeKeepsTheUnsavedTotal()
    {
        Host.FrameTime = 0.25f;
        Make<PlayTime>("playtime");
        Host.Run(10f);
        // The unsaved 10 s survives the unload. One 0.25 s frame in the next scene makes 10.25.
        Host.UnloadScene();
        Make<PlayTime>("next scene's playtime");
        Host.Step();
        PlayTime.SaveTime();
        Assert.Equal(10.25f, PlayerPrefs.GetFloat("TotalGameTime"));
    }

    [Fact]
    public void TimeControl_StageGameTimeReachesTheGameTimeScreen()
    {
        Host.FrameTime = 0.25f;
        SaveSlot.Slot = 0;
        Make<TimeControl>("time");
        Host.Run(10f);
        SceneController.LoadSceneViaName("Results");
        var set = Make<SetTimer>("settimer", x => x.timer = x.gameObject.AddComponent<Text>());
        // The 10 s counted by TimeControl is what the Results screen shows.
        Host.Step(); Assert.Equal("GAME TIME: 00 : 10 : 00", set.timer.text);
    }

    // ---- 11. Escape countdown ----
    static CountDown Countdown(out Light light, out TextMeshPro shipText, out Collider death)
    {
        var lights = new GameObject();
        // The light and the ship text are each parented under the objects the countdown is given,
        // which it reaches through those parents.
        light = New<Light>();
        light.transform.SetParent(lights.transform);
        var ships = new GameObject();
        shipText = New<TextMeshPro>();
        shipText.gameObject.AddComponent<SetCountdownShip>();
        shipText.transform.SetParent(ships.transform);
        var d = death = New<BoxCollider>();
        // The death collider sits at x = 50, away from where the player is put.
        death.transform.position = new Vector3(50, 0, 0);
        return Make<CountDown>("countdown", x =>
        {
            var trigger = x.gameObject.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            x.CountdownDuration = 3; x.Speed = 2; x.Intensity = 1;
            x.LightsParent = lights.transform; x.CountDownParentObject = ships.transform;
            x.ColliderToDisableOnHit = trigger; x.Barrier = new GameObject(); x.DeathCollider = d;
            x.WarningSound = Audio();
        });
    }

    static Rigidbody Body(string tag)
    {
        // The kinematic body waits at x = -50, outside the trigger, and enters it when moved to
        // the origin.
        var body = new GameObject() { tag = tag }.AddComponent<Rigidbody>();
        body.gameObject.AddComponent<BoxCollider>();
        body.isKinematic = true;
        body.transform.position = new Vector3(-50, 0, 0);
        return body;
    }

    [Fact]
    public void Job11_EscapeCountdown_PlayerStartsItShipsShowEachSecondAndZeroArmsTheDeathCollider()
    {
        Host.FrameTime = 0.25f;
        LevelProgressControl.LevelOver = false; LevelProgressControl.HasResetToCheckPoint = false;
        var cd = Countdown(out var light, out var ship, out var death);
        var player = Body("Player");
        // The countdown stays disabled until the player enters its trigger. The Barrier then
        // shows.
        Host.Step(); Assert.False(cd.enabled);
        player.transform.position = Vector3.zero;
        Host.Step(); Assert.True(cd.enabled && cd.Barrier.activeSelf);
        Assert.Equal(0.479f, light.intensity, 3);
        Host.Run(0.75f); Assert.Equal(3, CountDown.T);
        Host.Step(); Assert.Equal(2, CountDown.T);
        // The ship text follows the remaining seconds. The death collider is enabled one frame
        // after the text reaches "0".
        Assert.Equal("2", ship.text);
        Host.Run(2.5f); Assert.Equal("0", ship.text);
        Assert.False(death.enabled);
        Host.Step(); Assert.True(death.enabled);
    }

    [Fact]
    public void EscapeCountdown_OnlyThePlayerStartsItAndLevelOverHoldsItAtOne()
    {
        Host.FrameTime = 0.25f;
        LevelProgressControl.LevelOver = false; LevelProgressControl.HasResetToCheckPoint = false;
        var cd = Countdown(out _, out _, out var death);
        var other = Body("Untagged");
        Host.Step();
        other.transform.position = Vector3.zero;
        // An untagged body at the trigger does not start the countdown, even after a full second.
        Host.Run(1f); Assert.False(cd.enabled);

        Body("Player").transform.position = Vector3.zero;
        Host.Step(); Assert.True(cd.enabled);
        // With LevelOver set, five seconds pass without the death collider being enabled. The flag
        // is cleared at the end because it is static.
        LevelProgressControl.LevelOver = true;
        Host.Run(5f); Assert.Equal(1, CountDown.T);
        Assert.False(death.enabled);
        LevelProgressControl.LevelOver = false;
    }

    // ---- 12. Dialogue ----
    static TextBox DialogBox(out Animator anim, out GameObject next)
    {
        // Letters are cloned from this prefab, one TextMeshPro per character.
        var letter = Host.AsPrefab(new GameObject("letter", typeof(RectTransform), typeof(TextMeshPro), typeof(MeshRenderer), typeof(AudioSource)));
        var a = anim = New<Animator>();
        var n = next = new GameObject();
        return Make<TextBox>("textbox", x =>
        {
            new GameObject().transform.SetParent(x.transform);
            x.Box = new GameObject().transform;
            x.CharacterName = New<TextMeshPro>();
            x.Letter = letter; x.Anim = a; x.NextButton = n;
            x.PressNextSource = Audio(); x.LetterBipSource = Audio();
            x.BoxRenderer = New<MeshRenderer>();
            x.LineCut = new Vector2(300, 400);
        });
    }

    static void Dialog(Animator anim, params string[] lines)
    {
        var d = ScriptableObject.CreateInstance<ChatboxDialog>();
        d.Text = lines; d.Char = new[] { "Fark" }; d.Voice = new AudioClip[1]; d.BoxColor = new[] { Color.white }; d.TalkAnim = new[] { 0, 1 };
        anim.AddStateBehaviour("Talk", d);
        d.OnStateEnter(anim, anim.GetCurrentAnimatorStateInfo(0), 0);
        Make<StateUpdater>("state", x => { x.A = anim; x.B = d; });
    }

    /// <summary>
    /// Typed letters are TextMeshPro children under Box. The first one found belongs to the box
    /// itself.
    /// </summary>
    static string[] Letters(TextBox box) => box.Box.GetComponentsInChildren<TextMeshPro>().Select(t => t.text).ToArray();

    [Fact]
    public void Job12_Dialogue_TypesEachLineLetterByLineAndJumpAdvances()
    {
        Host.FrameTime = 0.02f;
        var box = DialogBox(out var anim, out var next);
        Dialog(anim, "Hi there", "Bye");
        // At 0.02 s per frame, nothing talks for the first 50 frames, and talking starts on the
        // 51st.
        Host.Run(1f); Assert.False(anim.GetBool("Char00Talk"));
        Host.Step(); Assert.True(anim.GetBool("Char00Talk"));
        Assert.Single(Letters(box));
        // One letter appears on the first talking frame and seven more over 0.14 s, giving the 8
        // characters of "Hi there", space included.
        Host.Run(0.14f); Assert.Equal("Hi there".Select(c => c.ToString()), Letters(box));
        Assert.Equal("Fark", box.CharacterName.text);
        Assert.False(next.activeSelf);
        // The next-line marker appears one frame after the line is complete.
        Host.Step(); Assert.True(next.activeSelf);

        Host.Run(0.2f);
        Press("Jump"); Assert.True(anim.GetBool("Char01Talk"));
        // After 0.1 s, five frames, the second line "Bye" is fully typed.
        Host.Run(0.1f); Assert.Equal(new[] { "B", "y", "e" }, Letters(box));

        Host.Run(0.3f);
        // After the last line, Jump does not set "Next" at once but within the following 0.1 s.
        Press("Jump"); Assert.False(anim.GetBool("Next"));
        Host.Run(0.1f); Assert.True(anim.GetBool("Next"));
    }

    [Fact]
    public void Dialogue_MarkersDrawNothingAndWaveTheLettersBetweenThem()
    {
        Host.FrameTime = 0.02f;
        var box = DialogBox(out var anim, out _);
        // The back-tick and tilde produce no letter objects, so only a, b and c exist. The a and b
        // between the markers carry LetterEffect and c does not.
        Dialog(anim, "`ab~c");
        Host.Run(1.2f);
        var letters = box.Box.GetComponentsInChildren<TextMeshPro>();
        Assert.Equal(new[] { true, true, false }, letters.Select(l => l.GetComponent<LetterEffect>() != null));
    }

    // ---- 13. Tutorial ----
    static Rigidbody Player() => Make<PlayerBhysics>("player", x =>
    {
        x.tag = "Player";
        x.gameObject.AddComponent<Rigidbody>();
        x.gameObject.AddComponent<BoxCollider>();
        x.transform.position = new Vector3(-50, 0, 0);
        // The player script is disabled, so only the test moves the body.
        x.enabled = false;
    }).GetComponent<Rigidbody>();

    /// <summary>
    /// Every trigger is a trigger box placed at the given x, wired before it activates.
    /// </summary>
    static T Trigger<T>(float x, System.Action<T> wire) where T : Component
        => Make<T>("trigger", c => { c.gameObject.AddComponent<BoxCollider>().isTrigger = true; c.transform.position = new Vector3(x, 0, 0); wire(c); });

    [Fact]
    public void Job13_Tutorial_SignsGatesTeleportWithAWhiteFadeAndEndTheStage()
    {
        Host.FrameTime = 0.1f;
        // FadeWhite starts at -1, the value it returns to after the teleport fade.
        PlayerHealthAndStats.Level = AttackLevel.L02; BossFightBehaviour.EndStage = false; Fade.FadeWhite = -1;
        var tut = Make<Tutorial>("tutorial", x =>
        {
            x.Area04Gate = Off(); x.Area05Gate = Off(); x.Area4Sign = Off(); x.Area4Sign2 = Off();
            x.Area4End = Off(); x.Area5End = Off(); x.HealSource = Audio(); x.ParrySource = Audio(); x.PerfectParrySource = Audio();
            x.Signs = new[] { new GameObject(), x.Area4Sign };
        });
        var fade = Make<Fade>("fade", x => { x.FadeMat = new Material((Shader)null); x.Prop = "_White"; });
        var sign = Trigger<SetTutorialSign>(0, x => { x.Sign = tut.Area4Sign; x.Tut = tut; x.ObjectsToActivate = new GameObject[0]; });
        Trigger<TutorialTeleporter>(100, x => { x.NextAreaStartPos = new GameObject().transform; x.NextAreaStartPos.position = new Vector3(200, 0, 0); x.TeleportNoise = Audio(); });
        var end = Trigger<TutorialTeleporter>(300, x => x.EndStage = true);
        var player = Player();
        Host.Step();
        player.position = Vector3.zero;
        // Entering the sign trigger hides Signs[0], shows Area4Sign and destroys the trigger.
        Host.Step(); Assert.False(tut.Signs[0].activeSelf);
        Assert.True(tut.Area4Sign.activeSelf);
        Assert.False(sign);
        Host.Step(); Assert.True(tut.Area4Sign2.activeSelf);
        // Playing the heal sound is what, by the next frame, opens the area 4 gate. Playing the
        // parry sound then opens the area 5 gate.
        tut.HealSource.Play();
        Host.Step(); Assert.True(tut.Area04Gate.activeSelf && tut.Area4End.activeSelf);
        Assert.False(tut.Area4Sign.activeSelf);
        tut.ParrySource.Play();
        Host.Step(); Assert.True(tut.Area05Gate.activeSelf);

        player.position = new Vector3(100, 0, 0);
        player.velocity = new Vector3(5, 0, 0);
        // The teleporter at 100 moves the player to 200 and zeroes its velocity. The white fade
        // starts at 0.9 and falls 0.3 per 0.1 s frame, reaching -1 again within a second.
        Host.Step(); Assert.Equal(new Vector3(200, 0, 0), player.position);
        Assert.Equal(Vector3.zero, player.velocity);
        Assert.Equal(0.9f, fade.FadeMat.GetFloat("_White"), 3);
        Host.Step(); Assert.Equal(0.6f, Fade.FadeWhite, 3);
        Host.Run(1f); Assert.Equal(-1f, Fade.FadeWhite);

        player.position = new Vector3(300, 0, 0);
        // The end teleporter sets EndStage and deactivates itself. EndStage is static, so it is
        // cleared afterwards.
        Host.Step(); Assert.True(BossFightBehaviour.EndStage);
        Assert.False(end.gameObject.activeSelf);
        BossFightBehaviour.EndStage = false;
    }

    // ---- 14. Cutscene flow ----
    [Fact]
    public void Job14_CutsceneFlow_FadeInSkipAheadThenStartGoesToTheStageThroughTheLoadingScreen()
    {
        CutsceneControl.End = false; CutsceneControl.FadeSpeed = 1;
        var img = New<Image>();
        Make<CutsceneControl>("cutscene", x =>
        {
            x.Fade = img; x.B = Color.black; x.BT = new Color(0, 0, 0, 0);
            x.SetFadeSpeedOnStart = true; x.NextIsStage = true; x.SceneToGo = "[Stage02]";
        });
        var skip = Make<SkipAnimation>("skip", x => { x.gameObject.AddComponent<Animator>().DeclareState("Shot", 2f); x.State = "Shot"; });
        // At FadeSpeed 1 the image alpha is about 0.5 after 1 s.
        Host.Run(1f); Assert.Equal(0.5f, img.color.a, 1);
        // On the 2 s "Shot" state, SkipAhead(1) sets normalized time to 1.
        skip.SkipAhead(1);
        Assert.Equal(1f, skip.Anim.GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
        Host.Run(1.05f); Assert.Equal(0f, img.color.a);

        // Start loads the loading screen plus the stage and sets LevelToLoad. The fade image is
        // destroyed with the old scene.
        Press("Start"); Assert.Equal("[Stage02]", Scene);
        Assert.Equal("[Stage02]", SceneController.LevelToLoad);
        Assert.Equal(new[] { "[LoadingScreen]", "[Stage02]" }, SceneManager.LoadedScenes);
        Assert.False(img);

        Make<ClickToGoToScene>("click");
        // ClickToGoToScene loads build index 1 on Jump.
        Press("Jump"); Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Cutscene_StartIsIgnoredInTheFirstTenthOfASecondAndMapOrNamedSceneFollowTheFlags()
    {
        CutsceneControl.End = false;
        Make<CutsceneControl>("cutscene", x => { x.Fade = New<Image>(); x.NextIsMap = true; });
        // Start in the first tenth of a second is ignored. After that, NextIsMap sends it to the
        // map.
        Press("Start"); Assert.Equal("", Scene);
        Host.Run(0.1f);
        Press("Start"); Assert.Equal("[MainMenu]", Scene);

        Make<CutsceneControl>("cutscene", x => { x.Fade = New<Image>(); x.SceneToGo = "Credits"; });
        Host.Step();
        // Setting the static End flag loads SceneToGo on the next frame.
        CutsceneControl.End = true;
        Host.Step(); Assert.Equal("Credits", Scene);
    }

    [Fact]
    public void Cutscene_FadeOutByEventTriggersNextOnceFadedUnlessEndedForever()
    {
        CutsceneControl.End = false; CutsceneControl.FadeSpeed = 1; CutsceneControl.HasFaded = false;
        var anim = New<Animator>();
        var cc = Make<CutsceneControl>("cutscene", x => { x.Fade = New<Image>(); x.Anim = anim; x.StartFaded = true; });
        Host.Step();
        cc.SetFade(1);
        // SetFade(1) fades out and then sets the "Next" trigger and HasFaded. SetFade(2) does
        // neither.
        Host.Run(1.5f); Assert.True(anim.GetBool("Next") && CutsceneControl.HasFaded);
        Assert.False(CutsceneControl.FadeOut);

        anim.ResetTrigger("Next"); CutsceneControl.HasFaded = false;
        cc.SetFade(2);
        Host.Run(1.5f); Assert.False(anim.GetBool("Next") || CutsceneControl.HasFaded);
    }

    // ---- 15. Progress hand-off and the loading screen ----
    [Fact]
    public void Job15_ProgressHandOff_LoadingScreenThenTheStagePublishesItsProgress()
    {
        SaveSlot.Slot = 1; Tour.InTour = true; Tour.TourType = TourLevelType.BossOnly; StageScore.TimeAttackMode = true;
        // StageLoaded stays false until a stage's own objects run.
        SceneController.LoadStageLoading("[S4]");
        Assert.False(LoadingScreenControl.StageLoaded);
        // A BossOnly tour colours the logo with BossMode.
        var logo = Make<LoagindScreenColor>("logo", x => { x.Logo = x.gameObject.AddComponent<Image>(); x.BossMode = Color.red; });
        Host.Step(); Assert.Equal(Color.red, logo.Logo.color);

        // Console output is captured to check the logged index, and restored before the assertion
        // on it.
        var log = new StringWriter(); var stdout = System.Console.Out; System.Console.SetOut(log);
        var game = Make<GameProgressVariables>("progress", x => { x.LevelIndex = 4; x.StageToGoNextName = "[S5]"; x.NextLevelNameLeft_A = "Next"; x.NextStageOnMap = 5; });
        Make<CheckIfLoaded>("loaded");
        var once = Make<DestroyIfNotFirstTime>("firstTimeOnly");
        Make<InitialSet>("initial");
        // After one frame the stage has published its index, next scene, names and map position,
        // and has stored 4 as slot 1's last stage.
        Make<BeatGame>("beat");
        Host.Step(); Assert.True(LoadingScreenControl.StageLoaded);
        System.Console.SetOut(stdout); Assert.Contains("GOT SCENE INDEX: 4", log.ToString());
        Assert.Equal(4, GameProgressVariables.LvlIndex);
        Assert.Equal("[S5]", SceneController.LevelToLoad);
        Assert.Equal("Next", LoadingScreenControl.StageName1);
        Assert.Equal(5, WorldMapControl.NextStageOnMap);
        Assert.Equal(4, PlayerPrefs.GetInt("StageJustPlayed1"));
        Assert.False(once.gameObject.activeSelf);
        Assert.True(PlayerPrefsX.GetBool("GameBeat1"));
        // BeatGame marks slot 1 beaten, writes a "GameBeat21" key, and leaves "ArtUnlocked0" at
        // 256 entries.
        Assert.True(PlayerPrefs.HasKey("GameBeat21"));
        Assert.Equal(256, PlayerPrefsX.GetBoolArray("ArtUnlocked0").Length);
        // The progress component stays enabled for one more frame and then disables itself.
        Host.Step(); Assert.True(game.enabled);
        Host.Step(); Assert.False(game.enabled);
        StageScore.TimeAttackMode = false; Tour.InTour = false;
    }

    // ---- 16. Music and volume ----
    [Fact]
    public void Job16_Music_TitleMixerSweepSurvivesSceneLoadsEndFastDropsItVolumesFromSaveMenuSoundsOnlyWhenPaused()
    {
        // State and EndFast are static, so both are reset before the music starts.
        TitleScreenMusic.State = 0; TitleScreenMusic.EndFast = false;
        var mixer = new AudioMixer();
        var music = Make<TitleScreenMusic>("music", x => { x.gameObject.AddComponent<AudioSource>(); x.TitleGroup = mixer; });
        Host.Step();
        mixer.GetFloat("FREQ", out var freq); mixer.GetFloat("FREQ2", out var freq2);
        // After one frame the title mixer has FREQ at 0.12 and FREQ2 at 2.
        Assert.Equal(new[] { 0.12f, 2f }, new[] { freq, freq2 });
        SceneController.LoadSceneViaName("[MainMenu]");
        // The music object survives loading the map, and EndFast destroys it on the next frame.
        Host.Step(); Assert.True(music);
        TitleScreenMusic.EndFast = true;
        Host.Step(); Assert.False(music);

        SaveSlot.Slot = 0;
        PlayerPrefs.SetFloat("MUSIC_VOL0", -20); PlayerPrefs.SetFloat("SFX_VOL0", -50);
        var vol = Make<SetVolume>("volume", x => { x.Music = new AudioMixer(); x.Sfx = new AudioMixer(); });
        var sounds = Make<MenuSounds>("sounds", x => { x.Select = Audio(); x.DeSelect = Audio(); x.Move = Audio(); });
        var perlin = Make<PerlinVolumeChange>("perlin", x => { x.gameObject.AddComponent<AudioSource>(); x.ClampPitch = new Vector2(0.3f, 0.3f); });
        var wobble = Make<PerlinVolumeChange>("wobble", x => { x.gameObject.AddComponent<AudioSource>(); x.ClampPitch = new Vector2(0f, 1f); });
        MenuSounds.IsOnButton = true;
        Host.Step(); var pitch = wobble.GetComponent<AudioSource>().pitch;
        Press("Jump");
        Assert.NotEqual(pitch, wobble.GetComponent<AudioSource>().pitch);
        vol.Music.GetFloat("Volume", out var mv); vol.Sfx.GetFloat("Volume", out var sv);
        // The stored -20 is applied as it is, while the stored -50 comes out as -100.
        Assert.Equal(new[] { -20f, -100f }, new[] { mv, sv });
        // A pitch range of (0.3, 0.3) pins the pitch at 0.3, while the (0, 1) range lets it change
        // between frames.
        Assert.Equal(0.3f, perlin.GetComponent<AudioSource>().pitch);
        // Menu sounds play on Jump only while time scale is 0.
        Assert.Equal(0, sounds.Select.PlayCount);
        Time.timeScale = 0;
        Press("Jump"); Assert.Equal(1, sounds.Select.PlayCount);
    }

    // ---- 17. Menu focus, options and quit ----
    [Fact]
    public void Job17_MenuFocus_SelectOnEnableOpenGraphicsAndHoldJumpToQuit()
    {
        Host.FrameTime = 0.5f;
        var es = Make<EventSystem>("events");
        var quit = Make<HoldToQuit>("quit", x => { x.gameObject.AddComponent<Button>(); x.HoldingText = x.gameObject.AddComponent<Text>(); x.Event = es; });
        var menu = Make<SelectAtTheStart>("menu", x => x.gameObject.AddComponent<Button>());
        // Selection happens as each object is enabled, with no Step in between, and each later one
        // takes the selection.
        Assert.Same(menu.gameObject, es.currentSelectedGameObject);
        var slider = Make<SelectAtTheStartSlider>("slider", x => x.gameObject.AddComponent<Slider>());
        Assert.Same(slider.gameObject, es.currentSelectedGameObject);
        var target = Btn();
        Make<SelectButtonOnStart>("sel", x => x.ButtonToSelect = target);
        Assert.Same(target.gameObject, es.currentSelectedGameObject);
        Assert.True(target.GetComponent<Animator>().GetBool("Highlighted"));

        var graphics = Off();
        var options = Make<OptionsMenuNew>("options", x => x.GraphicsMenu = graphics);
        options.GoToGraphics();
        // GoToGraphics hides the options object and shows the graphics menu.
        Assert.False(options.gameObject.activeSelf);
        Assert.True(graphics.activeSelf);

        Make<CursorControl>("cursor", x => x.LockMode = CursorLockMode.Locked);
        Host.Step(); Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        quit.GetComponent<Button>().Select();
        P.SetButton("Jump", true);
        // Holding Jump on the quit button for 1.5 s (three 0.5 s frames) shows the holding text.
        // The fourth frame, at 2.0 s, quits.
        Host.Run(1.5f); Assert.True(quit.HoldingText.enabled);
        Assert.False(Application.QuitCalled);
        Host.Step(); Assert.True(Application.QuitCalled);
    }

    // ---- 18. Debug and save helpers ----
    [Fact]
    public void Job18_Debug_CombosToggleDebugObjectsLevelPlaysParticlesDeleteSevenEightWipesPrefsAndSaveFuncWritesTheFile()
    {
        var debugObj = new GameObject();
        var input = Player().gameObject.AddComponent<PlayerBinput>();
        Make<EnableDebug>("debug", x => { x.Debugs = new[] { debugObj }; x.EnableOnStart = false; x.Inp = input; });
        Host.Step(); Assert.False(debugObj.activeSelf);
        foreach (var b in new[] { "Jump", "JesterDash", "AttackHeavy" }) P.SetButton(b, true);
        // Jump, JesterDash and AttackHeavy held together turn the debug objects on. Swapping
        // AttackHeavy for AttackLight turns them off.
        Host.Run(0.05f); Assert.True(debugObj.activeSelf);
        P.SetButton("AttackHeavy", false); P.SetButton("AttackLight", true);
        Host.Run(0.05f); Assert.False(debugObj.activeSelf);

        PlayerHealthAndStats.Level = AttackLevel.L01;
        var energy = Make<EnergyColor>("energy", x => x.gameObject.AddComponent<ParticleSystem>());
        Make<PlayIfLevel>("playIfLevel", x => x.E = energy);
        // At attack level L01 the particles play, and at L00 they stop.
        Host.Step(); Assert.True(energy.P.isPlaying);
        PlayerHealthAndStats.Level = AttackLevel.L00;
        Host.Step(); Assert.False(energy.P.isPlaying);

        PlayerPrefs.SetInt("Bits0", 10);
        Make<DebugDeletePlayerPrefs>("wipe");
        foreach (var k in new[] { KeyCode.Delete, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.A }) Input.SetKey(k, true);
        // Delete, 7 and 8 with A also held do not wipe the prefs. Releasing A wipes them on the
        // next frame.
        Host.Step(); Assert.True(PlayerPrefs.HasKey("Bits0"));
        Input.SetKey(KeyCode.A, false);
        Host.Step(); Assert.False(PlayerPrefs.HasKey("Bits0"));

        string file = Path.Combine(Application.persistentDataPath, "save.fark");
        // The file is deleted first, so its existence afterwards shows that SaveFunc wrote it.
        // File.Delete does not throw when the file is absent.
        File.Delete(file);
        Saving.SaveFunc(new Save());
        Assert.True(File.Exists(file));
    }
}
