/*
 * Copies this scene's inspector settings into static fields, its own and those of SceneController,
 * StageScore, WorldMapControl, StageConpleteControl and LoadingScreenControl, where the next
 * transition and loading screen read them. SetVariables runs in Start and again on the first two
 * Update calls, then the component disables itself. SetVariables and OnDestroy also store
 * LevelIndex in PlayerPrefs under "StageJustPlayed" plus SaveSlot.Slot, so each save slot keeps
 * its own value.
 */
using UnityEngine;
using RootMotion.Dynamics;

public class GameProgressVariables : MonoBehaviour {

	public string StageToGoNextName;
	public int NextStageOnMap;

	public static string NextLevelNameLeft;
	public static string NextLevelNameRight;
	public static string NextLevelNameDown;

	public string NextLevelNameLeft_A;
	public string NextLevelNameRight_A;
	public string NextLevelNameDown_A;

	public float TimeBonusThreshold;

	public bool IsCutscene;
	public static bool NextIsCutscene;

	public bool GoToStageNext;
	public static bool NextIsStage;

	public bool IsWorldMap;

    [Header("PROGRESS AND RANK")]
    public static int LvlIndex;
	public int LevelIndex;
    public bool NoScore;

	public static bool IsInLevel = true;
	public bool isInLevel = true;

	public bool ThisSceneIsABoss;

	void Start () 
	{
		SetVariables ();
	}

	/// <summary>
	/// Update calls with count 0 and 1 re-run SetVariables and the call with count 2 disables the
	/// component, so SetVariables runs three times counting Start.
	/// </summary>
	int count = 0;
	void Update () 
	{
		if (count <= 1) 
		{
			count++;
			SetVariables ();
		} else 
		{
			this.enabled = false;
		}
	}

	public void SetVariables()
	{
		IsInLevel = isInLevel;

        LvlIndex = LevelIndex;

		SceneController.LevelToLoad = StageToGoNextName;
        StageScore.NoScore = NoScore;
		WorldMapControl.NextStageOnMap = NextStageOnMap;

		NextIsCutscene = IsCutscene;
		NextIsStage = GoToStageNext;

		NextLevelNameLeft = NextLevelNameLeft_A;
		NextLevelNameRight = NextLevelNameRight_A;
		NextLevelNameDown = NextLevelNameDown_A;

		StageConpleteControl.LevelWeCameFromTimeBonusThreshold = TimeBonusThreshold;

		SceneController.LevelToLoad = StageToGoNextName;

		LoadingScreenControl.StageName1 = NextLevelNameLeft_A;
		LoadingScreenControl.StageName2 = NextLevelNameRight_A;
		LoadingScreenControl.StageName3 = NextLevelNameDown_A;

        // Each of these three checks writes the same key. A cutscene or world map scene writes it
        // only when it is also flagged as a boss or NoScore.
        if (!IsCutscene && !IsWorldMap)
        {
            PlayerPrefs.SetInt("StageJustPlayed" + SaveSlot.Slot, LevelIndex);
            Debug.Log("GOT SCENE INDEX: " + PlayerPrefs.GetInt("StageJustPlayed" + SaveSlot.Slot));
        }

        if (ThisSceneIsABoss)
        {
            PlayerPrefs.SetInt("StageJustPlayed" + SaveSlot.Slot, LevelIndex);
            Debug.Log("GOT SCENE INDEX: " + PlayerPrefs.GetInt("StageJustPlayed" + SaveSlot.Slot));
        }
        if (NoScore)
        {
            PlayerPrefs.SetInt("StageJustPlayed" + SaveSlot.Slot, LevelIndex);
            Debug.Log("GOT SCENE INDEX: " + PlayerPrefs.GetInt("StageJustPlayed" + SaveSlot.Slot));
        }

    }

    /// <summary>
    /// This check uses the instance field isInLevel, not the static IsInLevel.
    /// </summary>
    void OnDestroy()
    {
        if (!IsCutscene && isInLevel)
        {
            PlayerPrefs.SetInt("StageJustPlayed" + SaveSlot.Slot, LevelIndex);
            Debug.Log("GOT SCENE INDEX: " + PlayerPrefs.GetInt("StageJustPlayed" + SaveSlot.Slot));
        }
    }


}
