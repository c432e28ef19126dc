/*
 * When the player enters the trigger, moves them to NextAreaStartPos with a sound, zero velocity
 * and a white fade; with EndStage set, it flags BossFightBehaviour.EndStage and disables itself
 * instead.
 */
using UnityEngine;

public class TutorialTeleporter : MonoBehaviour {

    private  Transform Player;
    public Transform NextAreaStartPos;
    public AudioSource TeleportNoise;
	public bool EndStage;
	 
	public void Go () {
        //gets the players transform
        if (EndStage == false)
        {
            Player = PlayerBhysics.GetPlayerTranform();
            TeleportNoise.Play();
            Player.transform.position = NextAreaStartPos.position;
            Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Fade.FadeWhite = 1.2f;
        }
		else
		{
			BossFightBehaviour.EndStage = true;
			gameObject.SetActive(false);
		}
    }//Go
	public void OnTriggerEnter (Collider col)
    {
        if(col.tag == "Player")
        {
            Go();
        }
    }//On Trigger Enter

}//end
