using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Calls a state's behaviour once a frame, as the Animator does while the state plays.</summary>
    public class StateUpdater : MonoBehaviour
    {
        public Animator A;
        public StateMachineBehaviour B;
        void Update() { B.OnStateUpdate(A, A.GetCurrentAnimatorStateInfo(0), 0); }
    }

    public class MenuTests : HostTest
    {
        static Rewired.Player P { get { return Rewired.ReInput.players.GetPlayer(0); } }
        static string Scene { get { return SceneManager.GetActiveScene().name; } }
        static AudioSource Audio(string name) { return new GameObject(name).AddComponent<AudioSource>(); }

        static void Press(string action)
        {
            P.SetButton(action, true);
            Host.Step();
            P.SetButton(action, false);
            Host.Step();
        }

        // ---- 6. Credits ----
        [Fact]
        public void Job06_Credits_ShowEachEntryInTurnFadeTheMusicThenLoadTheNextScene()
        {
            Host.FrameTime = 0.5f;
            var obj = new[] { new GameObject("c0"), new GameObject("c1"), new GameObject("c2") };
            var music = Audio("music");
            Make<CreditsControl>("credits", x => { x.Obj = obj; x.Music = music; x.NextScene = "TitleScreen"; });
            Host.Run(3.5f);
            Assert.DoesNotContain(obj, o => o.activeSelf);
            Host.Step();
            Assert.True(obj[0].activeSelf);
            Host.Run(3f);
            Assert.DoesNotContain(obj, o => o.activeSelf);
            Host.Run(1.5f);
            Assert.True(obj[1].activeSelf);
            Assert.Equal(1f, music.volume);
            Host.Run(4.5f);
            Assert.True(obj[2].activeSelf);
            Assert.Equal(0f, music.volume);
            Host.Run(4f);
            Assert.Equal("", Scene);
            Host.Step();
            Assert.Equal("TitleScreen", Scene);
        }

        [Fact]
        public void Credits_JumpSkipsAtOnce()
        {
            Make<CreditsControl>("credits", x => { x.Obj = new GameObject[0]; x.Music = Audio("m"); x.NextScene = "TitleScreen"; });
            Host.Step();
            P.SetButton("Jump", true);
            Host.Step();
            Assert.Equal("TitleScreen", Scene);
        }

        // ---- 11. Escape countdown ----
        static CountDown Countdown(out Light light, out TextMeshPro shipText, out Collider death)
        {
            var lights = new GameObject("lights");
            light = new GameObject("l").AddComponent<Light>();
            light.transform.SetParent(lights.transform);
            var ships = new GameObject("ships");
            shipText = new GameObject("ship").AddComponent<TextMeshPro>();
            shipText.gameObject.AddComponent<SetCountdownShip>();
            shipText.transform.SetParent(ships.transform);
            var d = death = new GameObject("death").AddComponent<BoxCollider>();
            death.transform.position = new Vector3(50, 0, 0);
            return Make<CountDown>("countdown", x =>
            {
                var trigger = x.gameObject.AddComponent<BoxCollider>();
                trigger.isTrigger = true;
                x.CountdownDuration = 3; x.Speed = 2; x.Intensity = 1;
                x.LightsParent = lights.transform; x.CountDownParentObject = ships.transform;
                x.ColliderToDisableOnHit = trigger; x.Barrier = new GameObject("barrier"); x.DeathCollider = d;
                x.WarningSound = Audio("warn");
            });
        }

        static Rigidbody Body(string tag)
        {
            var body = new GameObject("body") { tag = tag }.AddComponent<Rigidbody>();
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
            Host.Step();
            Assert.False(cd.enabled);
            player.transform.position = Vector3.zero;
            Host.Step();
            Assert.True(cd.enabled);
            Assert.True(cd.Barrier.activeSelf);
            Assert.Equal(0.479f, light.intensity, 3);
            Host.Run(0.75f);
            Assert.Equal(3, CountDown.T);
            Host.Step();
            Assert.Equal(2, CountDown.T);
            Assert.Equal("2", ship.text);
            Host.Run(2.5f);
            Assert.Equal(0, CountDown.T);
            Assert.Equal("0", ship.text);
            Assert.False(death.enabled);
            Host.Step();
            Assert.True(death.enabled);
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
            Host.Run(1f);
            Assert.False(cd.enabled);

            Body("Player").transform.position = Vector3.zero;
            Host.Step();
            Assert.True(cd.enabled);
            LevelProgressControl.LevelOver = true;
            Host.Run(5f);
            Assert.Equal(1, CountDown.T);
            Assert.False(death.enabled);
            LevelProgressControl.LevelOver = false;
        }

        // ---- 12. Dialogue ----
        static TextBox DialogBox(out Animator anim, out GameObject next)
        {
            var letter = Host.AsPrefab(new GameObject("letter", typeof(RectTransform), typeof(TextMeshPro), typeof(MeshRenderer), typeof(AudioSource)));
            var a = anim = new GameObject("anim").AddComponent<Animator>();
            var n = next = new GameObject("next");
            return Make<TextBox>("textbox", x =>
            {
                new GameObject("frame").transform.SetParent(x.transform);
                x.Box = new GameObject("letters").transform;
                x.CharacterName = new GameObject("name").AddComponent<TextMeshPro>();
                x.Letter = letter; x.Anim = a; x.NextButton = n;
                x.PressNextSource = Audio("press"); x.LetterBipSource = Audio("bip");
                x.BoxRenderer = new GameObject("r").AddComponent<MeshRenderer>();
                x.LineCut = new Vector2(300, 400);
            });
        }

        static ChatboxDialog Dialog(Animator anim, params string[] lines)
        {
            var d = ScriptableObject.CreateInstance<ChatboxDialog>();
            d.Text = lines; d.Char = new[] { "Fark" }; d.Voice = new AudioClip[1]; d.BoxColor = new[] { Color.white }; d.TalkAnim = new[] { 0, 1 };
            anim.AddStateBehaviour("Talk", d);
            d.OnStateEnter(anim, anim.GetCurrentAnimatorStateInfo(0), 0);
            Make<StateUpdater>("state", x => { x.A = anim; x.B = d; });
            return d;
        }

        [Fact]
        public void Job12_Dialogue_TypesEachLineLetterByLineAndJumpAdvances()
        {
            Host.FrameTime = 0.02f;
            var box = DialogBox(out var anim, out var next);
            Dialog(anim, "Hi there", "Bye");
            Host.Run(1f);
            Assert.False(anim.GetBool("Char00Talk"));
            Host.Step();
            Assert.True(anim.GetBool("Char00Talk"));
            Assert.Equal(1, box.Box.childCount);
            Host.Run(0.14f);
            Assert.Equal(8, box.Box.childCount);
            Assert.Equal("Fark", box.CharacterName.text);
            Assert.False(next.activeSelf);
            Host.Step();
            Assert.True(next.activeSelf);

            Host.Run(0.2f);
            Press("Jump");
            Assert.True(anim.GetBool("Char01Talk"));
            Host.Run(0.1f);
            Assert.Equal(new[] { "B", "y", "e" }, System.Linq.Enumerable.Select(box.Box.GetComponentsInChildren<TextMeshPro>(), t => t.text));

            Host.Run(0.3f);
            Press("Jump");
            Assert.False(anim.GetBool("Next"));
            Host.Run(0.1f);
            Assert.True(anim.GetBool("Next"));
        }

        [Fact]
        public void Dialogue_MarkersDrawNothingAndWaveTheLettersBetweenThem()
        {
            Host.FrameTime = 0.02f;
            var box = DialogBox(out var anim, out _);
            Dialog(anim, "`ab~c");
            Host.Run(1.2f);
            var letters = box.Box.GetComponentsInChildren<TextMeshPro>();
            Assert.Equal(3, letters.Length);
            Assert.NotNull(letters[0].GetComponent<LetterEffect>());
            Assert.NotNull(letters[1].GetComponent<LetterEffect>());
            Assert.Null(letters[2].GetComponent<LetterEffect>());
        }

        // ---- 14. Cutscene flow ----
        [Fact]
        public void Job14_CutsceneFlow_FadeInSkipAheadThenStartGoesToTheStageThroughTheLoadingScreen()
        {
            CutsceneControl.End = false; CutsceneControl.FadeSpeed = 1;
            var img = new GameObject("fade").AddComponent<Image>();
            Make<CutsceneControl>("cutscene", x =>
            {
                x.Fade = img; x.B = Color.black; x.BT = new Color(0, 0, 0, 0);
                x.SetFadeSpeedOnStart = true; x.NextIsStage = true; x.SceneToGo = "[Stage02]";
            });
            var skip = Make<SkipAnimation>("skip", x => { x.gameObject.AddComponent<Animator>().DeclareState("Shot", 2f); x.State = "Shot"; });
            Host.Run(1f);
            Assert.Equal(0.5f, img.color.a, 1);
            skip.SkipAhead(1);
            Assert.Equal(1f, skip.Anim.GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
            Host.Run(1.05f);
            Assert.Equal(0f, img.color.a);

            Press("Start");
            Assert.Equal("[Stage02]", Scene);
            Assert.Equal("[Stage02]", SceneController.LevelToLoad);
            Assert.Equal(new[] { "[LoadingScreen]", "[Stage02]" }, SceneManager.LoadedScenes);
            Assert.False(img);

            Make<ClickToGoToScene>("click");
            Press("Jump");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void Cutscene_StartIsIgnoredInTheFirstTenthOfASecondAndMapOrNamedSceneFollowTheFlags()
        {
            CutsceneControl.End = false;
            var cc = Make<CutsceneControl>("cutscene", x => { x.Fade = new GameObject("f").AddComponent<Image>(); x.NextIsMap = true; });
            Press("Start");
            Assert.Equal("", Scene);
            Host.Run(0.1f);
            Press("Start");
            Assert.Equal("[MainMenu]", Scene);

            Make<CutsceneControl>("cutscene", x => { x.Fade = new GameObject("f").AddComponent<Image>(); x.SceneToGo = "Credits"; });
            Host.Step();
            CutsceneControl.End = true;
            Host.Step();
            Assert.Equal("Credits", Scene);
        }

        [Fact]
        public void Cutscene_FadeOutByEventTriggersNextOnceFadedUnlessEndedForever()
        {
            CutsceneControl.End = false; CutsceneControl.FadeSpeed = 1; CutsceneControl.HasFaded = false;
            var anim = new GameObject("a").AddComponent<Animator>();
            var cc = Make<CutsceneControl>("cutscene", x => { x.Fade = new GameObject("f").AddComponent<Image>(); x.Anim = anim; x.StartFaded = true; });
            Host.Step();
            cc.SetFade(1);
            Host.Run(1.5f);
            Assert.True(anim.GetBool("Next"));
            Assert.True(CutsceneControl.HasFaded);
            Assert.False(CutsceneControl.FadeOut);

            anim.ResetTrigger("Next"); CutsceneControl.HasFaded = false;
            cc.SetFade(2);
            Host.Run(1.5f);
            Assert.False(anim.GetBool("Next"));
            Assert.False(CutsceneControl.HasFaded);
        }

        // ---- 16. Music and volume ----
        [Fact]
        public void Job16_Music_TitleMixerSweepSurvivesSceneLoadsEndFastDropsItMenuSoundsOnlyWhenPaused()
        {
            TitleScreenMusic.State = 0; TitleScreenMusic.EndFast = false;
            var mixer = new AudioMixer();
            var music = Make<TitleScreenMusic>("music", x => { x.gameObject.AddComponent<AudioSource>(); x.TitleGroup = mixer; });
            Host.Step();
            mixer.GetFloat("FREQ", out var freq); mixer.GetFloat("FREQ2", out var freq2);
            Assert.Equal(0.12f, freq);
            Assert.Equal(2f, freq2);
            SceneController.LoadSceneViaName("[MainMenu]");
            Host.Step();
            Assert.True(music);
            TitleScreenMusic.EndFast = true;
            Host.Step();
            Assert.False(music);

            var sounds = Make<MenuSounds>("sounds", x => { x.Select = Audio("sel"); x.DeSelect = Audio("de"); x.Move = Audio("mv"); });
            MenuSounds.IsOnButton = true;
            Press("Jump");
            Assert.Equal(0, sounds.Select.PlayCount);
            Time.timeScale = 0;
            Press("Jump");
            Assert.Equal(1, sounds.Select.PlayCount);

            var perlin = Make<PerlinVolumeChange>("perlin", x => { x.gameObject.AddComponent<AudioSource>(); x.ClampPitch = new Vector2(0.3f, 0.3f); });
            Host.Step();
            Assert.Equal(Mathf.PerlinNoise(0.3f, 0f), perlin.GetComponent<AudioSource>().pitch);
        }

        // ---- 17. Menu focus, options and quit ----
        [Fact]
        public void Job17_MenuFocus_SelectOnEnableOpenGraphicsAndHoldJumpToQuit()
        {
            Host.FrameTime = 0.5f;
            var es = Make<EventSystem>("events");
            var quit = Make<HoldToQuit>("quit", x => { x.gameObject.AddComponent<Button>(); x.HoldingText = x.gameObject.AddComponent<Text>(); x.Event = es; });
            var menu = Make<SelectAtTheStart>("menu", x => x.gameObject.AddComponent<Button>());
            Assert.Same(menu.gameObject, es.currentSelectedGameObject);
            var slider = Make<SelectAtTheStartSlider>("slider", x => x.gameObject.AddComponent<Slider>());
            Assert.Same(slider.gameObject, es.currentSelectedGameObject);
            var target = new GameObject("target").AddComponent<Button>();
            target.gameObject.AddComponent<Animator>();
            Make<SelectButtonOnStart>("sel", x => x.ButtonToSelect = target);
            Assert.Same(target.gameObject, es.currentSelectedGameObject);
            Assert.True(target.GetComponent<Animator>().GetBool("Highlighted"));

            var graphics = new GameObject("graphics");
            graphics.SetActive(false);
            var options = Make<OptionsMenuNew>("options", x => x.GraphicsMenu = graphics);
            options.GoToGraphics();
            Assert.False(options.gameObject.activeSelf);
            Assert.True(graphics.activeSelf);

            Make<CursorControl>("cursor", x => x.LockMode = CursorLockMode.Locked);
            Host.Step();
            Assert.False(Cursor.visible);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            quit.GetComponent<Button>().Select();
            P.SetButton("Jump", true);
            Host.Run(1.5f);
            Assert.True(quit.HoldingText.enabled);
            Assert.False(Application.QuitCalled);
            Host.Step();
            Assert.True(Application.QuitCalled);
        }

        [Fact]
        public void HoldToQuit_ReleasingOrMovingAwayResetsTheHold()
        {
            Host.FrameTime = 0.5f;
            var es = Make<EventSystem>("events");
            var quit = Make<HoldToQuit>("quit", x => { x.gameObject.AddComponent<Button>(); x.HoldingText = x.gameObject.AddComponent<Text>(); x.Event = es; });
            var other = new GameObject("other").AddComponent<Button>();
            quit.GetComponent<Button>().Select();
            P.SetButton("Jump", true);
            Host.Run(1.5f);
            other.Select();
            Host.Step();
            Assert.False(quit.HoldingText.enabled);
            quit.GetComponent<Button>().Select();
            Host.Run(1.5f);
            P.SetButton("Jump", false);
            Host.Step();
            P.SetButton("Jump", true);
            Host.Run(1.5f);
            Assert.False(Application.QuitCalled);
        }

        // ---- 18. Debug and save helpers ----
        [Fact]
        public void Job18_Debug_DeleteSevenEightWipesPrefsAndSaveFuncCreatesTheSaveFile()
        {
            PlayerPrefs.SetInt("Bits0", 10);
            Make<DebugDeletePlayerPrefs>("debug");
            Input.SetKey(KeyCode.Delete, true); Input.SetKey(KeyCode.Alpha7, true); Input.SetKey(KeyCode.Alpha8, true);
            Input.SetKey(KeyCode.A, true);
            Host.Step();
            Assert.True(PlayerPrefs.HasKey("Bits0"));
            Input.SetKey(KeyCode.A, false);
            Host.Step();
            Assert.False(PlayerPrefs.HasKey("Bits0"));

            string file = Path.Combine(Application.persistentDataPath, "save.fark");
            File.Delete(file);
            Saving.SaveFunc(new Save());
            Assert.True(File.Exists(file));
        }
    }
}
