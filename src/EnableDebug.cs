/*
 * Shows or hides every Debugs object. EnableOnStart decides the state at Start; after that,
 * holding A, B and Y shows them each frame and holding A, B and X hides them, with Y winning if
 * all four are held.
 */
using UnityEngine;

public class EnableDebug : MonoBehaviour {
    public GameObject[] Debugs;
    public bool EnableOnStart=true;
    public PlayerBinput Inp;
	// Use this for initialization
	void Start () {
        En(EnableOnStart);
	}
	
	// Update is called once per frame
	void Update () {
        if(Inp.A&&Inp.B&&Inp.Y)
        {
            En(true);
        }
        else if (Inp.A && Inp.B && Inp.X)
        {
            En(false);
        }
	}


    void En(bool state)
    {

 

        for (int i = 0; i < Debugs.Length; i++)
        {
            Debugs[i].SetActive(state);
        }
    }
}
