/*
 * Keeps the stage score and a charge-based multiplier in static fields, so static calls such as
 * AddStageScore and AddMultiplier can feed it while one scene instance draws the UI. Start loads
 * Bits for the current save slot and copies inspector tuning into the statics. Update derives
 * Multiplier from Charge, colors the UI, applies time penalties, eases the displayed number,
 * spawns a "+score" notice when one is flagged and drains Charge after a pause. LateUpdate clamps
 * the score, and OnDestroy writes Bits back.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;


public class ScoreManager : MonoBehaviour {

	public Text ScoreText;
	public Text ScoreTextDesc;
	public float LerpSpeed;
	/// <summary>
	/// Static score state is shared by every instance; Start zeroes CurrentScore, while ResetScore
	/// also zeroes the eased display value ScoreNumb.
	/// </summary>
	public static float CurrentScore = 0;
	static float ScoreNumb = 0;
	static bool AddScore;
	static float ScoreToShow;
	static string ExtraInfo;
	public GameObject ScoreAddedObject;
	public RectTransform ScoreAddPos;
	public float Yoffset;
	GameObject addedObject;
	[Header("Multiplier")]
	public Animator ScoreTextAnim;
	public Text ScoreMultiDetailText;
	public float MultiplierMax = 20;
	public Text PenaltyText;
	public Image MultiplierBar;
	public Gradient ScoreGradient;
	/// <summary>
	/// Update clamps Charge to 0..MultiplierMax; its whole part sets Multiplier and its fractional
	/// part fills the bar.
	/// </summary>
	public static float Charge;
	public static float Multiplier;
	[Header("Extra")]
	public static float MultiplierGainTweat = 0.5f;
	public float decreaceOnHit = 2;
	public static float DecreaceOnHit = 1;

	public float DecreaceOverTimeSpeed = 2;
	public float StartDecreacingTime = -2;

	public float TimeToStartDecreactingValue = 480;
	public float ScorePenaltyOverTime = 5;

	public float TimeToStartDecreactingValue2 = 600;
	public float ScorePenaltyOverTime2 = 30;

	string penaltyMessage = string.Empty;

	public static float ScoreTimeCount;
	public static int Bits;

	public Color LowColor;
	public Color MedColor;
	public Color HighColor;
	public Vector2 ColorsThresolds;

	Color ColorToSet;

	public float multiplierGainTweat = 0.5f;
	static float scorejustgot;

	void Start()
	{

		// Creates the slot's Bits key at 0 when it is missing, then loads it; SaveBits writes it
		// back.
		if (!PlayerPrefs.HasKey("Bits" + SaveSlot.Slot)) {
			ScoreManager.Bits = 0;
			PlayerPrefs.SetInt ("Bits" + SaveSlot.Slot, Bits);
		}

		ScoreManager.Bits = PlayerPrefs.GetInt ("Bits" + SaveSlot.Slot);
		ScoreManager.MultiplierGainTweat = multiplierGainTweat;
		Charge = 0;
		ScoreManager.CurrentScore = 0;
		ScoreManager.DecreaceOnHit = decreaceOnHit;
	}

	void Update()
	{

		// Example: Charge 2.7 gives Multiplier 3 and a bar scaled to 0.7 wide.
		Multiplier = Mathf.Floor(Charge) +1;
		if (LevelProgressControl.LevelOver)
			this.enabled = false;


		Vector3 barScale = MultiplierBar.rectTransform.localScale;
		barScale.x = Charge % 1;
		MultiplierBar.rectTransform.localScale = barScale;
		MultiplierBar.color = ScoreGradient.Evaluate(Charge / MultiplierMax);
		ScoreText.color = ScoreGradient.Evaluate(Charge / MultiplierMax);
		ScoreTextDesc.color = ScoreGradient.Evaluate(Charge / MultiplierMax);

		if(Multiplier > 1)
			ScoreMultiDetailText.text = "SCORE MULTIPLIER: " + Multiplier + "X" + "+ ATTACK: " + PlayerHealthAndStats.AttackLevelNumber + "X";
		else
			ScoreMultiDetailText.text = string.Empty;
		ScoreMultiDetailText.color = ScoreGradient.Evaluate (Charge / MultiplierMax);

		// This is assigned before the message is recomputed below, so the text shows the previous
		// frame's message.
		PenaltyText.text = this.penaltyMessage;
		// The later threshold is tested first so the stronger penalty wins; each penalty drains
		// its rate per second, and only while the score is above 1.
		if (StageTimer.StageTime > this.TimeToStartDecreactingValue2) {
			this.penaltyMessage = "!!!TIME PENALTY!!!";
			if (ScoreManager.CurrentScore > 1)
				ScoreManager.CurrentScore -= this.ScorePenaltyOverTime2 * Time.deltaTime;
		}
		else if (StageTimer.StageTime > this.TimeToStartDecreactingValue) {
			this.penaltyMessage = "TIME PENALTY!";
			if (ScoreManager.CurrentScore > 1)
				ScoreManager.CurrentScore -= this.ScorePenaltyOverTime * Time.deltaTime;
		} else
			this.penaltyMessage = string.Empty;


		// Moves the shown number a deltaTime*LerpSpeed share of the way toward the real score each
		// frame; the format pads it to nine digits with group separators.
		ScoreNumb = Mathf.Lerp(ScoreNumb, ScoreManager.CurrentScore, Time.deltaTime * LerpSpeed);
		ScoreText.text = ScoreNumb.ToString("000,000,000");

		// AddStageScore only sets a flag, so all adds since the last frame become one notice with
		// their summed ScoreToShow but the last call's info and color.
		if (AddScore) {
			addedObject = Instantiate (ScoreAddedObject, ScoreAddPos.position, ScoreAddPos.rotation, ScoreAddPos);
			addedObject.GetComponent<Text>().text = "+ " + ScoreToShow.ToString() + " " + ExtraInfo;
			addedObject.GetComponent<Text> ().color = GetColor (scorejustgot);
			// The new notice is also a child, so it and every older notice move up by Yoffset,
			// which stacks older ones higher.
			for (int i = 0; i < ScoreAddPos.childCount; i++) {
				RectTransform notice = ScoreAddPos.GetChild (i).GetComponent<RectTransform> ();
				notice.localPosition += new Vector3 (0, Yoffset, 0);
			}
			AddScore = false;
			ScoreToShow = 0;
		}
		// Adds reset this to 0; once it falls below StartDecreacingTime (2 s with the default -2),
		// Charge drains at DecreaceOverTimeSpeed per second.
		ScoreTimeCount -= Time.deltaTime;

		if(ScoreTimeCount < StartDecreacingTime)
		    Charge -= (DecreaceOverTimeSpeed * Time.deltaTime);

		ScoreTextAnim.SetFloat ("Multi", Multiplier);

		if (Charge > MultiplierMax)
			Charge = MultiplierMax;
		if (Charge < 0)
			Charge = 0;
		if (StageScore.NoScore == true)
			ScoreManager.CurrentScore = 0;
	}

	void LateUpdate()
	{
				// Runs after every Update, so score changed by penalties or adds stays within
				// 0..1,000,000,000.
				if (CurrentScore > 1000000000) 
					CurrentScore = 1000000000;
				if (CurrentScore < 0) 
					CurrentScore = 0;
	}

	void OnDestroy()
	{
		ScoreManager.SaveBits();
	}


	public static void SaveBits()
	{
		PlayerPrefs.SetInt ("Bits" + SaveSlot.Slot, ScoreManager.Bits);
	}

	/// <summary>
	/// The base score is scaled by Multiplier+1 and the attack level: 10 points at Multiplier 3 and
	/// attack 2 adds 80.
	/// </summary>
	public static void AddStageScore(float score)
	{
		ScoreManager.ScoreToShow += score * (ScoreManager.Multiplier + 1) * PlayerHealthAndStats.AttackLevelNumber;
		ScoreManager.CurrentScore += score * (ScoreManager.Multiplier + 1) * PlayerHealthAndStats.AttackLevelNumber;
		AddScore = true;
		ExtraInfo = " ";
		ScoreManager.ScoreTimeCount = 0;
		scorejustgot = score;
	}

	public static void AddStageScore(float score, string info)
	{
		ScoreManager.ScoreToShow += score * (ScoreManager.Multiplier + 1) * PlayerHealthAndStats.AttackLevelNumber;
		ScoreManager.CurrentScore += score * (ScoreManager.Multiplier + 1) * PlayerHealthAndStats.AttackLevelNumber;
		AddScore = true;
		ExtraInfo = info;
		ScoreManager.ScoreTimeCount = 0;
		scorejustgot = score;
	}

	/// <summary>
	/// Chooses by the unscaled score of the last add: below x gives low, from x up to y gives
	/// medium, and y or above gives high.
	/// </summary>
	Color GetColor(float s)
	{
		if (s < ColorsThresolds.x)
			return LowColor;
		if (s >= ColorsThresolds.x && s < ColorsThresolds.y)
			return MedColor;
		if (s >= ColorsThresolds.y)
			return HighColor;
		return Color.white;
	}

	public static void AddMultiplier(float Multi)
	{
		// With tweak 0.5 and attack 2, Multi 1 adds 1 charge, which is one full multiplier step.
		Charge += Multi * PlayerHealthAndStats.AttackLevelNumber * MultiplierGainTweat;
		ScoreTimeCount = 0;
	}

	public static void ResetScore()
	{
		CurrentScore = 0;
		ScoreNumb = 0;
	}
}
