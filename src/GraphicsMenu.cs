/*
 * Drives a graphics options screen in which a stick steps each setting through tiers, and each
 * tier is an index into a label array. ApplyGraphics turns the tiers into Unity Screen,
 * QualitySettings and post-processing profile values, then saves them to PlayerPrefs under keys
 * suffixed with SaveSlot.Slot. GetGraphics reads the engine and profile back into tiers and
 * rewrites the labels, and LoadSettings reads the saved tiers before calling both. Update edits
 * only the tier chosen by MenuOption, using one-frame flags that MoveSet sets from the stick. With
 * SaveLoadOnly set, the component seeds or loads settings in Start and then disables itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using Rewired;


/// <summary>
/// Each setting follows one pattern: an int tier property, a label array indexed by it, a
/// description string, and a Text that shows the current label. The array lengths bound the tiers
/// in Update.
/// </summary>
public class GraphicsMenu : MonoBehaviour {
	
	/// <summary>
	/// Each of these labels shows the entry of its setting's array at the current tier index.
	/// </summary>
	[Header ("Texts")]
	public Text QualityLevel;
	public Text FullScreen;
	public Text Resolution;
	public Text TexRes;
	public Text Aniso;
	public Text ShadowQ;
	public Text ShadowRes;
	public Text Sync;
	public Text Draw;
	public Text AA;
	public Text AO;
	public Text SS;

	/// <summary>
	/// Start overwrites this with Rewired player 0. Its LeftAnalogX axis and its JesterDash and
	/// Start buttons drive the menu.
	/// </summary>
	public Player Rewinp;

	/// <summary>
	/// ApplyGraphics writes, and GetGraphics reads, the antialiasing, ambient occlusion and screen
	/// space reflection models of Profile.
	/// </summary>
	[Header("Rest")]
	public PostProcessingProfile Profile;

	/// <summary>
	/// Update sets Description for the current option. SetDescription sets Description2 every
	/// frame, and SetDescriptionForced also writes it.
	/// </summary>
	public Text Description;
	public Text Description2;

	/// <summary>
	/// Picks the setting the stick edits, from 0 for the quality preset up to 11 for reflections.
	/// It is only read here, so it must be set from elsewhere.
	/// </summary>
	public int MenuOption { get; set; }

	/// <summary>
	/// Preset index: 0 to 3 apply fixed tiers, and 4 is CUSTOM. Changing any single setting other
	/// than fullscreen sets it to 4.
	/// </summary>
	public int QualityLevelTier { get; set; }
	/// <summary>
	/// Tier ranges come from these array lengths, so adding or removing an entry moves the point
	/// where Update wraps. The order must match the mappings in ApplyGraphics and GetGraphics.
	/// Because these are public fields, values serialized in the scene replace these initialisers.
	/// </summary>
	public string [] QualityLevelText = new string[] {"< [LOW] >", "< [MED] >", "< [HIGH] >", "< [ULTRA] >", "< [CUSTOM] >"};
	public string QualityDescription = "Here you can select quality preset, beware that this will replace your custom settings.";
	/// <summary>
	/// 0 means fullscreen and 1 windowed. This is the reverse of the OFF-then-ON order used by the
	/// other two-entry arrays.
	/// </summary>
	public int FullScreenTier { get; set; }
	public string [] FullTex = new string[] {"< [ON] >", "< [OFF] >"};
	public string FullDescription = "Select if you want the game on window mode or fullscreen.";
	public int ResolutionTier { get; set; }
	/// <summary>
	/// Index order matches the resolution switch in ApplyGraphics; for example, tier 7 is
	/// 1920x1080.
	/// </summary>
	public string [] ResolutionText = new string[] {"< [640x360] >", "< [896x504] >", "< [1024x576] >", "< [1152x648] >", "< [1280x720] >", "< [1366x768] >", "< [1600x900] >", "< [1920x1080] >", "< [2560x1440] >", "< [3200x1800] >", "< [3840x2160] >", "< [4096x2304] >"};
	public string ResolutionDescription = "Change the game’s resolution, keep in mind that the lower the resolution the better the performance. You can get away with higher settings if you lower the resolution.";
	/// <summary>
	/// Tier 3 (FULL) maps to masterTextureLimit 0 and tier 0 to limit 3. Each step of the limit
	/// halves texture size, so BAD uses one eighth of the full width and height.
	/// </summary>
	public int TexResTier { get; set; }
	public string [] TextText = new string[] {"< [BAD] >", "< [MEDIUM] >", "< [HIGH] >", "< [FULL] >"};
	public string TexDescription = "Change the texture resolution, on full it will use the highest resolution version of that texture, any other setting will lower the size of all textures.";
	public int AnisoTier { get; set; }
	public string [] AnisoText = new string[] {"< [OFF] >", "< [ON] >"};
	public string AnisoDescription = "Forces an anisotropic filter over the textures. It increases texture quality, best left on.";
	public int ShadowQTier { get; set; }
	public string [] ShadowQText = new string[] {"< [OFF] >", "< [BAD] >", "< [GOOD] >"};
	public string ShadowQDescription = "Changes how the shadows look, best left on good.";
	public int ShadowResTier { get; set; }
	public string [] ShadowResText = new string[] {"< [LOW] >", "< [MED] >", "< [HIGH] >", "< [VERY HIGH] >"};
	public string ShadowResDescription = "Changes the resolution of the shadows, Higher settings don’t have as much of an impact on performance as you might think.";
	public int SyncTier { get; set; }
	public string [] SyncTierText = new string[] {"< [OFF] >", "< [ON] >"};
	public string SyncDescription = "Turns on Vsync to prevent screen tearing. Best left off on most computers as it may cause input latency and lower framerates.";
	/// <summary>
	/// Draw tiers double the LOD bias: tiers 0 to 3 give 1, 2, 4 and 8.
	/// </summary>
	public int DrawTier { get; set; }
	public string [] DrawTierText = new string[] {"< [NORMAL] >", "< [EXTENDED] >", "< [EXTENDED+] >", "< [EXTENDED++] >"};
	public string DrawDescription = "Increase this to avoid pop in, beware that it could have some heavy performance impact. If in doubt, leave it on normal.";
	/// <summary>
	/// Tiers 1 to 4 are FXAA presets from Performance to ExtremeQuality, and tier 5 is temporal AA.
	/// </summary>
	public int AATier { get; set; }
	public string [] AATierText = new string[] {"< [OFF] >", "< [LOW FXAA] >", "< [NORMAL FXAA] >", "< [HIGH FXAA] >", "< [EXTREME FXAA] >", "< [TEMPORAL AA] >"};
	public string AADescription = "Increases the power of anti aliasing to avoid jagged edges. Beware the highest settings on this may not be better than the lowest, this setting can be considered more of a matter of preference.";
	/// <summary>
	/// Tiers 1 to 3 raise the sample count with downsampling on. Tier 4 keeps High samples and
	/// turns downsampling off.
	/// </summary>
	public int AOTier { get; set; }
	public string [] AOTierText = new string[] {"< [OFF] >", "< [LOW] >", "< [MEDIUM] >", "< [HIGH] >", "< [MAX] >"};
	public string AODescription = "Ambient occlusion, creates a shadow effect around edges that mimics realistic lighting. The higher the setting the more precise it will be. Beware most of the game was designed with it in mind, it should work well even at lower settings.";
	/// <summary>
	/// Tiers 1 and 2 enable reflections at Low or High reflection quality.
	/// </summary>
	public int SSTier { get; set; }
	public string [] SSText = new string[] {"< [OFF] >", "< [ON] >", "< [HIGH] >"};
	public string SSDescription = "Screen space reflections. Simulates real time reflections around reflective objects. This effect can be rather heavy, only turn on if you can afford to.";
	
	/// <summary>
	/// GoToOtions activates this object when the graphics menu closes.
	/// </summary>
	public GameObject OptionsMenu;

	/// <summary>
	/// Counts the frames the stick has stayed past the threshold. Only whether it is zero matters:
	/// it lets MoveSet fire one step per push.
	/// </summary>
	int stickHeldFrames;
	/// <summary>
	/// One-frame flags set by MoveSet and read by Update in the same frame.
	/// </summary>
	bool MoveLeft;
	bool MoveRight;
	

	/// <summary>
	/// When true, Start only seeds or loads settings, applies them and disables the component, so
	/// Update never runs.
	/// </summary>
	[Header("Load Stuff")]
	public bool SaveLoadOnly;

	// Use this for initialization
	void Start () {
		// Start runs after OnEnable, so LoadSettings has already applied the current slot by now.
		// If nothing was saved, it applied all-zero tiers, because PlayerPrefs.GetInt returns 0
		// for a missing key.
		Rewinp = ReInput.players.GetPlayer(0);
		if(SaveLoadOnly)
		{
			// GraphFirst marks that defaults were seeded, so only the first run takes this branch.
			if(!PlayerPrefs.HasKey("GraphFirst"))
			{ 
				PlayerPrefs.SetInt("GraphFirst", 1);
				// The defaults are the same tiers as preset 2 (HIGH) in Update, at 1920x1080.
				// FullScreenTier keeps the value OnEnable loaded, which is 0 (fullscreen) when no
				// key exists.
				QualityLevelTier = 2;
				Screen.SetResolution (1920, 1080, true);
				TexResTier = 3;
				ResolutionTier = 7;
				AnisoTier = 1;
				ShadowQTier = 2;
				ShadowResTier = 2;
				SyncTier = 0;
				DrawTier = 0;
				AATier = 3;
				AOTier = 2;
				SSTier = 0;
				// ApplyGraphics also saves to the current slot. GetGraphics then reads the engine
				// back so the labels match.
				ApplyGraphics ();
				GetGraphics ();
				// Writes the same tiers under suffixes 0 to 22, so each of those slots starts with
				// the defaults.
				for(int i = 0; i < 23; i++)
				{ 
					SaveSettingsID (i);
				}
			}
			else
			{
				LoadSettings ();
				ApplyGraphics ();
				GetGraphics ();
			}

			// Disabling stops Update. Re-enabling the component later still runs OnEnable, which
			// reloads and applies.
			this.enabled = false;
		}
		else
		{
			// LoadSettings already applies and reads back, so the next two calls repeat that with
			// the same tiers.
			LoadSettings ();
			ApplyGraphics ();
			GetGraphics ();
		}
	}

	void OnEnable()
	{
		// Runs each time the menu is shown, so tiers are re-read from PlayerPrefs. Any change that
		// ApplyGraphics did not save is dropped.
		LoadSettings ();
		GetGraphics ();
		ApplyGraphics ();
	}
	
	// Update is called once per frame
	void Update () {
		if(Rewinp != null)
		{ 
			// Refreshes MoveLeft and MoveRight for this frame before any branch reads them.
			MoveSet ();
		}
		// Each branch steps its tier, wraps it into its label array's range, then shows the label
		// and description.
		if(MenuOption == 0)
		{
			if(MoveRight == true)
			{
				QualityLevelTier++;
			}
			if(MoveLeft == true)
			{
				QualityLevelTier--;
			}
			// Wrapping example: LOW pressed left gives -1, which becomes 4 (CUSTOM); CUSTOM
			// pressed right gives 5, which becomes 0.
			if(QualityLevelTier < 0)
			{
				QualityLevelTier = QualityLevelText.Length - 1;
			}
			else if(QualityLevelTier > QualityLevelText.Length - 1)
			{
				QualityLevelTier = 0;
			}
			//sets graphics if on quicksettings
			if(MoveRight == true || MoveLeft == true)
			{
				// Only tiers 0 to 3 set values, so landing on 4 changes nothing. Presets leave
				// resolution and fullscreen alone. Unlike single settings, they are applied and
				// saved at once by ApplyGraphics, and GetGraphics then resyncs the labels.
				if(QualityLevelTier == 0)
				{
					TexResTier = 1;
					AnisoTier = 0;
					ShadowQTier = 2;
					ShadowResTier = 0;
					SyncTier = 0;
					DrawTier = 0;
					AATier = 0;
					AOTier = 0;
					SSTier = 0;
					ApplyGraphics ();
					GetGraphics ();
				}	
				else if(QualityLevelTier == 1)
				{
					TexResTier = 2;
					AnisoTier = 0;
					ShadowQTier = 2;
					ShadowResTier = 1;
					SyncTier = 0;
					DrawTier = 0;
					AATier = 2;
					AOTier = 1;
					SSTier = 0;
					ApplyGraphics ();
					GetGraphics ();
				}	
				else if(QualityLevelTier == 2)
				{
					TexResTier = 3;
					AnisoTier = 1;
					ShadowQTier = 2;
					ShadowResTier = 2;
					SyncTier = 0;
					DrawTier = 0;
					AATier = 3;
					AOTier = 2;
					SSTier = 0;
					ApplyGraphics ();
					GetGraphics ();
				}	
				else if(QualityLevelTier == 3)
				{
					TexResTier = 3;
					AnisoTier = 1;
					ShadowQTier = 2;
					ShadowResTier = 3;
					SyncTier = 0;
					DrawTier = 1;
					AATier = 4;
					AOTier = 3;
					SSTier = 1;
					ApplyGraphics ();
					GetGraphics ();
				}	
			}

			QualityLevel.text = QualityLevelText[QualityLevelTier];
			Description.text = QualityDescription;
		}
		else if(MenuOption == 1)
		{
			// Changing fullscreen does not switch the preset to CUSTOM.
			if(MoveRight == true)
			{
				FullScreenTier++;
			}
			if(MoveLeft == true)
			{
				FullScreenTier--;
			}
			if(FullScreenTier < 0)
			{
				FullScreenTier = FullTex.Length - 1;
			}
			else if(FullScreenTier > FullTex.Length - 1)
			{
				FullScreenTier = 0;
			}
			
			FullScreen.text = FullTex[FullScreenTier];
			Description.text = FullDescription;
		}
		else if(MenuOption == 2)
		{
			if(MoveRight == true)
			{
				ResolutionTier++;
			}
			if(MoveLeft == true)
			{
				ResolutionTier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				// Touching any individual setting turns the preset label to CUSTOM. Nothing is
				// applied or saved here; that happens in ApplyGraphics when the menu is left.
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			// With twelve labels, tier 11 pressed right becomes 0 and tier 0 pressed left becomes
			// 11.
			if(ResolutionTier < 0)
			{
				ResolutionTier = ResolutionText.Length - 1;
			}
			else if(ResolutionTier > ResolutionText.Length - 1)
			{
				ResolutionTier = 0;
			}
			
			Resolution.text = ResolutionText[ResolutionTier];
			Description.text = ResolutionDescription;

		}
		else if(MenuOption == 3)
		{
			if(MoveRight == true)
			{
				TexResTier++;
			}
			if(MoveLeft == true)
			{
				TexResTier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			// The four TextText entries line up with the four masterTextureLimit cases in
			// ApplyGraphics.
			if(TexResTier < 0)
			{
				TexResTier = TextText.Length - 1;
			}
			else if(TexResTier > TextText.Length - 1)
			{
				TexResTier = 0;
			}
			
			TexRes.text = TextText[TexResTier];
			Description.text = TexDescription;
			
		}
		else if(MenuOption == 4)
		{
			if(MoveRight == true)
			{
				AnisoTier++;
			}
			if(MoveLeft == true)
			{
				AnisoTier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			if(AnisoTier < 0)
			{
				AnisoTier = AnisoText.Length - 1;
			}
			else if(AnisoTier > AnisoText.Length - 1)
			{
				AnisoTier = 0;
			}
			
			Aniso.text = AnisoText[AnisoTier];
			Description.text = AnisoDescription;
			
		}
		else if(MenuOption == 5)
		{
			if(MoveRight == true)
			{
				ShadowQTier++;
			}
			if(MoveLeft == true)
			{
				ShadowQTier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			if(ShadowQTier < 0)
			{
				ShadowQTier = ShadowQText.Length - 1;
			}
			else if(ShadowQTier > ShadowQText.Length - 1)
			{
				ShadowQTier = 0;
			}
			
			ShadowQ.text = ShadowQText[ShadowQTier];
			Description.text = ShadowQDescription;
			
		}
		else if(MenuOption == 6)
		{
			if(MoveRight == true)
			{
				ShadowResTier++;
			}
			if(MoveLeft == true)
			{
				ShadowResTier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			if(ShadowResTier < 0)
			{
				ShadowResTier = ShadowResText.Length - 1;
			}
			else if(ShadowResTier > ShadowResText.Length - 1)
			{
				ShadowResTier = 0;
			}
			
			ShadowRes.text = ShadowResText[ShadowResTier];
			Description.text = ShadowResDescription;
			
		}
		else if(MenuOption == 7)
		{
			if(MoveRight == true)
			{
				SyncTier++;
			}
			if(MoveLeft == true)
			{
				SyncTier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			if(SyncTier < 0)
			{
				SyncTier = SyncTierText.Length - 1;
			}
			else if(SyncTier > SyncTierText.Length - 1)
			{
				SyncTier = 0;
			}
			
			Sync.text = SyncTierText[SyncTier];
			Description.text = SyncDescription;
			
		}
		else if(MenuOption == 8)
		{
			if(MoveRight == true)
			{
				DrawTier++;
			}
			if(MoveLeft == true)
			{
				DrawTier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			if(DrawTier < 0)
			{
				DrawTier = DrawTierText.Length - 1;
			}
			else if(DrawTier > DrawTierText.Length - 1)
			{
				DrawTier = 0;
			}
			
			Draw.text = DrawTierText[DrawTier];
			Description.text = DrawDescription;
			
		}
		else if(MenuOption == 9)
		{
			if(MoveRight == true)
			{
				AATier++;
			}
			if(MoveLeft == true)
			{
				AATier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			// Example: TEMPORAL AA is tier 5. Stepping right gives 6, which is past
			// AATierText.Length - 1 = 5, so it wraps to 0 (OFF).
			if(AATier < 0)
			{
				AATier = AATierText.Length - 1;
			}
			else if(AATier > AATierText.Length - 1)
			{
				AATier = 0;
			}
			
			AA.text = AATierText[AATier];
			Description.text = AADescription;
			
		}
		else if(MenuOption == 10)
		{
			if(MoveRight == true)
			{
				AOTier++;
			}
			if(MoveLeft == true)
			{
				AOTier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			if(AOTier < 0)
			{
				AOTier = AOTierText.Length - 1;
			}
			else if(AOTier > AOTierText.Length - 1)
			{
				AOTier = 0;
			}
			
			AO.text = AOTierText[AOTier];
			Description.text = AODescription;
			
		}
		else if(MenuOption == 11)
		{
			if(MoveRight == true)
			{
				SSTier++;
			}
			if(MoveLeft == true)
			{
				SSTier--;
			}
			if(MoveRight == true || MoveLeft == true)
			{
				QualityLevelTier = 4;
				QualityLevel.text = QualityLevelText[4];
			}
			if(SSTier < 0)
			{
				SSTier = SSText.Length - 1;
			}
			else if(SSTier > SSText.Length - 1)
			{
				SSTier = 0;
			}
			
			SS.text = SSText[SSTier];
			Description.text = SSDescription;
		}

		// Description2 follows MenuOption every frame, so text set through SetDescriptionForced
		// lasts only until the next Update.
		SetDescription (MenuOption);

		// Either button applies and saves the changes made here, then leaves for the options menu.
		if(Rewinp.GetButtonDown ("JesterDash") || Rewinp.GetButtonDown ("Start"))
		{
			// Saving happens inside ApplyGraphics, before GoToOtions deactivates this object.
			ApplyGraphics ();
			GoToOtions ();
		}
	}
	/// <summary>
	/// Refreshes every label except FullScreen from the current tiers without touching the engine.
	/// </summary>
	public void SetText()
	{
		QualityLevel.text = QualityLevelText[QualityLevelTier];
		Resolution.text = ResolutionText[ResolutionTier];
		TexRes.text = TextText[TexResTier];
		Aniso.text = AnisoText[AnisoTier];
		ShadowQ.text = ShadowQText[ShadowQTier];
		ShadowRes.text = ShadowResText[ShadowResTier];
		Sync.text = SyncTierText[SyncTier];
		Draw.text = DrawTierText[DrawTier];
		AA.text = AATierText[AATier];
		AO.text = AOTierText[AOTier];
		SS.text = SSText[SSTier];
	}
	public void SetDescriptionForced(string s)
	{
		Description2.text = s;
	}
	/// <summary>
	/// Values outside 0 to 11 match no case and leave Description2 unchanged.
	/// </summary>
	public void SetDescription(int menu_val)
	{
		switch (menu_val)
		{
		case 0:
			Description2.text = QualityDescription;
		break;

		case 1:
			Description2.text = FullDescription;
		break;

		case 2:
			Description2.text = ResolutionDescription;
		break;

		case 3:
			Description2.text = TexDescription;
		break;

		case 4:
			Description2.text = AnisoDescription;
		break;

		case 5:
			Description2.text = ShadowQDescription;
		break;

		case 6:
			Description2.text = ShadowResDescription;
		break;

		case 7:
			Description2.text = SyncDescription;
		break;

		case 8:
			Description2.text = DrawDescription;
		break;

		case 9:
			Description2.text = AADescription;
		break;

		case 10:
			Description2.text = AODescription;
		break;

		case 11:
			Description2.text = SSDescription;
		break;
		};
	}
	/// <summary>
	/// Reads the live engine and profile state back into the tiers and rewrites every label, so the
	/// labels show what was actually applied. ResolutionTier and QualityLevelTier are not read
	/// back, and an engine value outside the listed cases leaves its tier unchanged.
	/// </summary>
	public void GetGraphics()
	{
		if(Screen.fullScreen == true)
		{
			FullScreenTier = 0;
		}
		else
		{
			FullScreenTier = 1;
		} 
		Resolution.text = "< [ " + Screen.width + "x" + Screen.height + " ] >";
		// Inverse of ApplyGraphics: limit 0 gives tier 3, limit 1 gives tier 2, limit 2 gives tier
		// 1, and 3 or more gives tier 0.
		if(QualitySettings.masterTextureLimit == 0)
		{
			TexResTier = 3;
		} 
		else if(QualitySettings.masterTextureLimit == 1)
		{
			TexResTier = 2;
		}
		else if(QualitySettings.masterTextureLimit == 2)
		{
			TexResTier = 1;
		}
		else if(QualitySettings.masterTextureLimit >= 3)
		{
			TexResTier = 0;
		}
		// AnisotropicFiltering.Enable matches neither case and keeps the current tier.
		if(QualitySettings.anisotropicFiltering == AnisotropicFiltering.Disable)
		{
			AnisoTier = 0;
		}
		else if(QualitySettings.anisotropicFiltering == AnisotropicFiltering.ForceEnable)
		{
			AnisoTier = 1;
		}
		if(QualitySettings.shadows == ShadowQuality.Disable)
		{
			ShadowQTier = 0;
		}
		else if(QualitySettings.shadows == ShadowQuality.HardOnly)
		{
			ShadowQTier = 1;
		}
		else if(QualitySettings.shadows == ShadowQuality.All)
		{
			ShadowQTier = 2;
		}
		if(QualitySettings.shadowResolution == ShadowResolution.Low)
		{
			ShadowResTier = 0;
		}
		else if(QualitySettings.shadowResolution == ShadowResolution.Medium)
		{
			ShadowResTier = 1;
		}
		else if(QualitySettings.shadowResolution == ShadowResolution.High)
		{
			ShadowResTier = 2;
		}
		else if(QualitySettings.shadowResolution == ShadowResolution.VeryHigh)
		{
			ShadowResTier = 3;
		}
		if(QualitySettings.vSyncCount == 0)
		{
			SyncTier = 0;
		}
		else if(QualitySettings.vSyncCount == 1)
		{
			SyncTier = 1;
		}
		// These are exact float compares: only biases of exactly 1, 2, 4 or 8 map to a tier. A
		// bias of 1.5, for example, keeps DrawTier as it was.
		if(QualitySettings.lodBias == 1.0f)
		{
			DrawTier = 0;
		}
		else if(QualitySettings.lodBias == 2.0f)
		{
			DrawTier = 1;
		}
		else if(QualitySettings.lodBias == 4.0f)
		{
			DrawTier = 2;
		}
		else if(QualitySettings.lodBias == 8.0f)
		{
			DrawTier = 3;
		}
		AntialiasingModel.Settings aaSettings = Profile.antialiasing.settings;
		AntialiasingModel Anti = Profile.antialiasing;
		// The enabled flag is tested first, so a disabled model reads as OFF whatever method or
		// preset it holds. TAA is matched on method alone.
		if(Anti.enabled == false)
		{
			AATier = 0;
		}
		else if(aaSettings.method == AntialiasingModel.Method.Fxaa && aaSettings.fxaaSettings.preset == AntialiasingModel.FxaaPreset.Performance)
		{
			AATier = 1;
		}
		else if(aaSettings.method == AntialiasingModel.Method.Fxaa && aaSettings.fxaaSettings.preset == AntialiasingModel.FxaaPreset.Default)
		{
			AATier = 2;
		}
		else if(aaSettings.method == AntialiasingModel.Method.Fxaa && aaSettings.fxaaSettings.preset == AntialiasingModel.FxaaPreset.Quality)
		{
			AATier = 3;
		}
		else if(aaSettings.method == AntialiasingModel.Method.Fxaa && aaSettings.fxaaSettings.preset == AntialiasingModel.FxaaPreset.ExtremeQuality)
		{
			AATier = 4;
		}
		else if(aaSettings.method == AntialiasingModel.Method.Taa)
		{
			AATier = 5;
		}
		AmbientOcclusionModel.Settings aoSettings = Profile.ambientOcclusion.settings;
		AmbientOcclusionModel ambient = Profile.ambientOcclusion;
		// Tiers 3 and 4 share High samples and differ only by downsampling, which the Low and
		// Medium checks ignore.
		if(ambient.enabled == false)
		{
			AOTier = 0;
		}
		else if(aoSettings.sampleCount == AmbientOcclusionModel.SampleCount.Low)
		{
			AOTier = 1;
		}
		else if(aoSettings.sampleCount == AmbientOcclusionModel.SampleCount.Medium)
		{
			AOTier = 2;
		}
		else if(aoSettings.sampleCount == AmbientOcclusionModel.SampleCount.High && aoSettings.downsampling == true)
		{
			AOTier = 3;
		}
		else if(aoSettings.sampleCount == AmbientOcclusionModel.SampleCount.High && aoSettings.downsampling == false)
		{
			AOTier = 4;
		}
		ScreenSpaceReflectionModel.Settings SSR = Profile.screenSpaceReflection.settings;
		ScreenSpaceReflectionModel reflection = Profile.screenSpaceReflection;
		// Reflection qualities other than Low and High leave SSTier unchanged.
		if(reflection.enabled == false)
		{
			SSTier = 0;
		}
		else if(SSR.reflection.reflectionQuality == ScreenSpaceReflectionModel.SSRResolution.Low)
		{
			SSTier = 1;
		}
		else if(SSR.reflection.reflectionQuality == ScreenSpaceReflectionModel.SSRResolution.High)
		{
			SSTier = 2;
		} 

		// Each tier must lie within its array's bounds here, or the lookup throws
		// IndexOutOfRangeException.
		QualityLevel.text = QualityLevelText[QualityLevelTier];
		FullScreen.text = FullTex[FullScreenTier];
		Resolution.text = ResolutionText[ResolutionTier];
		TexRes.text = TextText[TexResTier];
		Aniso.text = AnisoText[AnisoTier];
		ShadowQ.text = ShadowQText[ShadowQTier];
		ShadowRes.text = ShadowResText[ShadowResTier];
		Sync.text = SyncTierText[SyncTier];
		Draw.text = DrawTierText[DrawTier];
		AA.text = AATierText[AATier];
		this.AO.text = AOTierText[AOTier];
		SS.text = SSText[SSTier];

	}
	/// <summary>
	/// Pushes every tier to the screen, QualitySettings and the profile, then saves all tiers to
	/// the current slot, so each call both applies and persists. A tier with no matching case
	/// leaves that setting untouched.
	/// </summary>
	public void ApplyGraphics()
	{
		bool FullscreenMode = false;

		// Any tier other than 0 or 1 leaves Screen.fullScreen alone, and SetResolution then gets
		// windowed.
		switch (FullScreenTier)
		{
			case 0:
				Screen.fullScreen = true;
				FullscreenMode = true;
			break;

			case 1:
				Screen.fullScreen = false;
				FullscreenMode = false;
			break;
		}

		// Passing FullscreenMode lets SetResolution keep the mode chosen above. Indices follow
		// ResolutionText; for example, tier 4 sets 1280x720.
		switch (ResolutionTier)
		{
			case 0:
				Screen.SetResolution (640, 360, FullscreenMode);
			break;

			case 1:
				Screen.SetResolution (896, 504, FullscreenMode);
			break;

			case 2:
				Screen.SetResolution (1024, 576, FullscreenMode);
			break;

			case 3:
				Screen.SetResolution (1152, 648, FullscreenMode);
			break;

			case 4:
				Screen.SetResolution (1280, 720, FullscreenMode);
			break;

			case 5:
				Screen.SetResolution (1366, 768, FullscreenMode);
			break;

			case 6:
				Screen.SetResolution (1600, 900, FullscreenMode);
			break;

			case 7:
				Screen.SetResolution (1920, 1080, FullscreenMode);
			break;

			case 8:
				Screen.SetResolution (2560, 1440, FullscreenMode);
			break;

			case 9:
				Screen.SetResolution (3200, 1800, FullscreenMode);
			break;

			case 10:
				Screen.SetResolution (3840, 2160, FullscreenMode);
			break;

			case 11:
				Screen.SetResolution (4096, 2304, FullscreenMode);
			break;

			case 12:
				Screen.SetResolution (2560, 1080, FullscreenMode);
			break;

			case 13:
				Screen.SetResolution (3440, 1440, FullscreenMode);
			break;

			case 14:
				Screen.SetResolution (5120, 2160, FullscreenMode);
			break;

			case 15:
				Screen.SetResolution (Screen.currentResolution.width, Screen.currentResolution.height, FullscreenMode);
			break;
		}

		// A higher tier means a lower limit, and tier 3 keeps full-size textures.
		switch (TexResTier)
		{
			case 3:
				QualitySettings.masterTextureLimit = 0;
			break;
			case 2:
				QualitySettings.masterTextureLimit = 1;
			break;
			case 1:
				QualitySettings.masterTextureLimit = 2;
			break;
			case 0:
				QualitySettings.masterTextureLimit = 3;
			break;
		}

		switch (AnisoTier)
		{
			case 0:
				QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
			break;

			case 1:
				QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
			break;
		}

		switch (ShadowQTier)
		{
			case 0:
				QualitySettings.shadows = ShadowQuality.Disable;
			break;

			case 1:
				QualitySettings.shadows = ShadowQuality.HardOnly;
			break;

			case 2:
				QualitySettings.shadows = ShadowQuality.All;
			break;
		}

		switch (ShadowResTier)
		{
			case 0:
				QualitySettings.shadowResolution = ShadowResolution.Low;
			break;

			case 1:
				QualitySettings.shadowResolution = ShadowResolution.Medium;
			break;

			case 2:
				QualitySettings.shadowResolution = ShadowResolution.High;
			break;

			case 3:
				QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
			break;
		}

		// vSyncCount 1 waits for each vertical blank, and 0 turns vsync off.
		switch (SyncTier)
		{
			case 0:
				QualitySettings.vSyncCount = 0;	
			break;

			case 1:
				QualitySettings.vSyncCount = 1;	
			break;
		}

		switch (DrawTier)
		{
			case 0:
				QualitySettings.lodBias = 1f;	
			break;
			case 1:
				QualitySettings.lodBias = 2f;	
			break;
			case 2:
				QualitySettings.lodBias = 4f;	
			break;
			case 3:
				QualitySettings.lodBias = 8f;	
			break;
		}
		
		// The settings are read into aaSettings and edited there. They are then written back
		// through both Profile.antialiasing.settings and Anti, and Anti is stored on the profile.
		AntialiasingModel.Settings aaSettings = Profile.antialiasing.settings;
		AntialiasingModel Anti = Profile.antialiasing;
		
		switch (AATier)
		{
		// Disabling keeps the stored method and preset, which GetGraphics ignores for a disabled
		// model.
		case 0:
			Anti.enabled = false;
			Profile.antialiasing = Anti;

		break;

		case 1:
			aaSettings.fxaaSettings.preset = AntialiasingModel.FxaaPreset.Performance;
			aaSettings.method = AntialiasingModel.Method.Fxaa;
			Profile.antialiasing.settings = aaSettings;
			Anti.settings = aaSettings;
			Anti.enabled = true;
			Profile.antialiasing = Anti;
		break;

		case 2:
			aaSettings.fxaaSettings.preset = AntialiasingModel.FxaaPreset.Default;
			aaSettings.method = AntialiasingModel.Method.Fxaa;
			Profile.antialiasing.settings = aaSettings;
			Anti.settings = aaSettings;
			Anti.enabled = true;
			Profile.antialiasing = Anti;
		break;

		case 3:
			aaSettings.fxaaSettings.preset = AntialiasingModel.FxaaPreset.Quality;
			aaSettings.method = AntialiasingModel.Method.Fxaa;
			Profile.antialiasing.settings = aaSettings;
			Anti.settings = aaSettings;
			Anti.enabled = true;
			Profile.antialiasing = Anti;
		break;

		case 4:
			aaSettings.fxaaSettings.preset = AntialiasingModel.FxaaPreset.ExtremeQuality;
			aaSettings.method = AntialiasingModel.Method.Fxaa;
			Profile.antialiasing.settings = aaSettings;
			Anti.settings = aaSettings;
			Anti.enabled = true;
			Profile.antialiasing = Anti;
		break;

		// TAA leaves the FXAA preset at whatever it was last set to.
		case 5:
			aaSettings.method = AntialiasingModel.Method.Taa;
			Profile.antialiasing.settings = aaSettings;
			Anti.settings = aaSettings;
			Anti.enabled = true;
			Profile.antialiasing = Anti;
		break;
		}

		AmbientOcclusionModel.Settings aoSettings = Profile.ambientOcclusion.settings;
		AmbientOcclusionModel ambient = Profile.ambientOcclusion;
		
		switch (AOTier)
		{
		// Only the enabled flag changes; sample count and downsampling stay as last set.
		case 0:
			ambient.enabled = false;
			Profile.ambientOcclusion = ambient;
		break;

		case 1:
			ambient.enabled = true;
			aoSettings.sampleCount = AmbientOcclusionModel.SampleCount.Low;
			// Tiers 1 to 3 keep downsampling on; only tier 4 turns it off.
			aoSettings.downsampling = true;
			ambient.settings = aoSettings;
			Profile.ambientOcclusion = ambient;
		break;

		case 2:
			ambient.enabled = true;
			aoSettings.sampleCount = AmbientOcclusionModel.SampleCount.Medium;
			aoSettings.downsampling = true;
			ambient.settings = aoSettings;
			Profile.ambientOcclusion = ambient;
		break;

		case 3:
			ambient.enabled = true;
			aoSettings.sampleCount = AmbientOcclusionModel.SampleCount.High;
			aoSettings.downsampling = true;
			ambient.settings = aoSettings;
			Profile.ambientOcclusion = ambient;
		break;

		case 4:
			ambient.enabled = true;
			aoSettings.sampleCount = AmbientOcclusionModel.SampleCount.High;
			aoSettings.downsampling = false;
			ambient.settings = aoSettings;
			Profile.ambientOcclusion = ambient;
		break;
		}

		ScreenSpaceReflectionModel.Settings SSR = Profile.screenSpaceReflection.settings;
		ScreenSpaceReflectionModel reflection = Profile.screenSpaceReflection;
		
		switch (SSTier)
		{
		// Only the enabled flag changes, so the stored reflection quality survives turning
		// reflections off.
		case 0:
			reflection.enabled = false;
			Profile.screenSpaceReflection = reflection;

		break;

		case 1:
			// Tiers 1 and 2 differ only in reflectionQuality; the other reflection settings keep
			// their profile values.
			SSR.reflection.reflectionQuality = ScreenSpaceReflectionModel.SSRResolution.Low;
			reflection.enabled = true;
			reflection.settings = SSR;
			Profile.screenSpaceReflection = reflection;
		break;
	
		case 2:
			SSR.reflection.reflectionQuality = ScreenSpaceReflectionModel.SSRResolution.High;
			reflection.enabled = true;
			reflection.settings = SSR;
			Profile.screenSpaceReflection = reflection;
		break;

		}
		// Saving here means every apply, including preset picks and LoadSettings, rewrites the
		// current slot's keys.
		SaveSettings ();
	}
	/// <summary>
	/// Each key is the tier name with SaveSlot.Slot appended. SaveSettingsID writes the same form
	/// with an explicit number, and LoadSettings reads it.
	/// </summary>
	public void SaveSettings()
	{
		PlayerPrefs.SetInt ("QualityLevelTier" + SaveSlot.Slot, QualityLevelTier);
		PlayerPrefs.SetInt ("FullScreenTier" + SaveSlot.Slot, FullScreenTier);
		PlayerPrefs.SetInt ("ResolutionTier" + SaveSlot.Slot, ResolutionTier);
		PlayerPrefs.SetInt ("TexResTier" + SaveSlot.Slot, TexResTier);
		PlayerPrefs.SetInt ("AnisoTier" + SaveSlot.Slot, AnisoTier);
		PlayerPrefs.SetInt ("ShadowQTier" + SaveSlot.Slot, ShadowQTier);
		PlayerPrefs.SetInt ("ShadowResTier" + SaveSlot.Slot, ShadowResTier);
		PlayerPrefs.SetInt ("SyncTier" + SaveSlot.Slot, SyncTier);
		PlayerPrefs.SetInt ("DrawTier" + SaveSlot.Slot, DrawTier);
		PlayerPrefs.SetInt ("AATier" + SaveSlot.Slot, AATier);
		PlayerPrefs.SetInt ("AOTier" + SaveSlot.Slot, AOTier);
		PlayerPrefs.SetInt ("SSTier" + SaveSlot.Slot, SSTier);

	}
	/// <summary>
	/// Writes the current tiers under a given numeric suffix; Start uses it to fill ids 0 to 22.
	/// </summary>
	public void SaveSettingsID(int id)
	{
		PlayerPrefs.SetInt ("QualityLevelTier" + id, QualityLevelTier);
		PlayerPrefs.SetInt ("FullScreenTier" + id, FullScreenTier);
		PlayerPrefs.SetInt ("ResolutionTier" + id, ResolutionTier);
		PlayerPrefs.SetInt ("TexResTier" + id, TexResTier);
		PlayerPrefs.SetInt ("AnisoTier" + id, AnisoTier);
		PlayerPrefs.SetInt ("ShadowQTier" + id, ShadowQTier);
		PlayerPrefs.SetInt ("ShadowResTier" + id, ShadowResTier);
		PlayerPrefs.SetInt ("SyncTier" + id, SyncTier);
		PlayerPrefs.SetInt ("DrawTier" + id, DrawTier);
		PlayerPrefs.SetInt ("AATier" + id, AATier);
		PlayerPrefs.SetInt ("AOTier" + id, AOTier);
		PlayerPrefs.SetInt ("SSTier" + id, SSTier);

	}
	/// <summary>
	/// Missing keys read as 0, so an unsaved slot loads every tier at its first entry: LOW preset,
	/// fullscreen, 640x360 and so on. ApplyGraphics then pushes and saves these values, and
	/// GetGraphics resyncs tiers and labels from the engine.
	/// </summary>
	public void LoadSettings()
	{
		QualityLevelTier = PlayerPrefs.GetInt ("QualityLevelTier" + SaveSlot.Slot);
		FullScreenTier = PlayerPrefs.GetInt ("FullScreenTier" + SaveSlot.Slot);
		ResolutionTier = PlayerPrefs.GetInt ("ResolutionTier" + SaveSlot.Slot);
		TexResTier = PlayerPrefs.GetInt ("TexResTier" + SaveSlot.Slot);
		AnisoTier = PlayerPrefs.GetInt ("AnisoTier" + SaveSlot.Slot);
		ShadowQTier = PlayerPrefs.GetInt ("ShadowQTier" + SaveSlot.Slot);
		ShadowResTier = PlayerPrefs.GetInt ("ShadowResTier" + SaveSlot.Slot);
		SyncTier = PlayerPrefs.GetInt ("SyncTier" + SaveSlot.Slot);
		DrawTier = PlayerPrefs.GetInt ("DrawTier" + SaveSlot.Slot);
		AATier = PlayerPrefs.GetInt ("AATier" + SaveSlot.Slot);
		AOTier = PlayerPrefs.GetInt ("AOTier" + SaveSlot.Slot);
		SSTier = PlayerPrefs.GetInt ("SSTier" + SaveSlot.Slot);
		ApplyGraphics ();
		GetGraphics ();
	}
	/// <summary>
	/// Edge-triggers the stick. A push past 0.7 either way sets a flag only on the frame where
	/// stickHeldFrames is 0, and holding adds frames without repeating. Only a return inside the
	/// dead zone resets the count, so flipping straight from right to left does not fire.
	/// </summary>
	void MoveSet()
	{
		// Cleared first so each flag lasts a single frame.
		MoveRight = false;
		MoveLeft = false;
		float stickX = Rewinp.GetAxis ("LeftAnalogX");

		if(stickX > 0.7f)
		{
			if(stickHeldFrames == 0)
			{
				MoveRight = true;
			}
			stickHeldFrames++;
		}

		else if(stickX < -0.7f)
		{
			if(stickHeldFrames == 0)
			{
				MoveLeft = true;
			}
			stickHeldFrames++;
		}
		else
		{ 
			stickHeldFrames = 0;
		}
		
	}
	/// <summary>
	/// Deactivating this object stops Update. Reactivating it later runs OnEnable, which reloads
	/// from PlayerPrefs.
	/// </summary>
	public void GoToOtions()
	{
		this.gameObject.SetActive (false);
		OptionsMenu.SetActive (true);
	}
}
