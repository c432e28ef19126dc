/*
 * Runs a credits sequence: after InitialDelay, each object in Obj is shown in turn for ShowTime,
 * with a blank gap of IntraTime before each. When the index passes the last object, NextScene
 * loads; Jump or Start skips straight to it. Music fades once the last object is reached.
 */
using UnityEngine;
using Rewired;

public class CreditsControl : MonoBehaviour {
	
	[Header("Progress")]
	public string NextScene;
	bool doneInit;
	[Header("Main")]
	public float InitialDelay = 2;
	public float ShowTime = 3;
	public float IntraTime = 1;
	bool shown;
	float c;
	
	int Index;
	public GameObject[] Obj;
	
	[Header("Music")]
	public AudioSource Music;
	public float FadeOutVolumeTime = 0.05f;
	Player Rewinp;
	void Start () 
	{
		Rewinp = ReInput.players.GetPlayer(0);
		Time.timeScale = 1;
		SetObj(-1);
	}
	
	void Update () 
	{
		c += Time.deltaTime;
		if (Rewinp.GetButtonDown("Jump") || Rewinp.GetButtonDown("Start"))
		{
			SceneController.LoadSceneViaName(NextScene);
		}
		// The timer c restarts at each phase change: blank for IntraTime, visible until
		// ShowTime+IntraTime, then hidden and Index advances.
		if (c > InitialDelay && doneInit == false) { doneInit = true; c = 0; }
		if (c > IntraTime && shown == false && doneInit) { SetObj(Index); shown = true; }
		if (c > ShowTime + IntraTime && shown == true && doneInit) { shown = false; c = 0; SetObj(-1); Index += 1; }
	}
	
	void FixedUpdate () 
	{
		if(Index >= Obj.Length - 1)
		{
			// Volume drops by FadeOutVolumeTime per physics step, not per second.
			Music.volume = Music.volume - FadeOutVolumeTime;
		}
	}
	
	public void SetObj(int index)
	{
		for(int i = 0; i < Obj.Length; i++)
		{
			Obj[i].SetActive(false);
		}
		if (index >= 0 && index < Obj.Length) { Obj[index].SetActive(true); }
		// Reached when Index has moved past the last object, which ends the credits.
		if (index >= Obj.Length)
		{
			SceneController.LoadSceneViaName(NextScene);
		}
	}
}
