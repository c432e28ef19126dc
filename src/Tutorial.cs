/*
 * Moves the tutorial forward by watching audio sources: when the heal or a parry sound is playing,
 * that counts as the taught action being done, so the next gate opens, every sign in Signs is
 * cleared and an end marker is turned on. The end markers Area4End and Area5End double as done
 * flags, so each area finishes once.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

    public GameObject Area04Gate;
    public AudioSource HealSource;

    public GameObject Area5Dummy;

    public GameObject Area05Gate;
    public AudioSource ParrySource;
    public AudioSource PerfectParrySource;

    public GameObject[] Signs;
    public GameObject Area4Sign, Area4Sign2, Area4End, Area5End;

    void Update () {

        //Specific Sign for L02

        if(Area4Sign.activeSelf == true && Area4End.activeSelf ==false)
        {
        // The extra sign follows PlayerHealthAndStats.Level every frame, while area 4 is showing
        // and unfinished.
        if (PlayerHealthAndStats.Level == AttackLevel.L02)
        {
            Area4Sign2.SetActive(true);
        }
        else
        {
            Area4Sign2.SetActive(false);
        }
        }

	//HOW TO HEAL

       if(HealSource.isPlaying == true && Area4End.activeSelf ==false)
        {
            Area04Gate.SetActive(true);
            DeactivateAllSigns();
            Area4End.SetActive(true);
        }


        //PARRY AND PERFECT PARRY

        if(ParrySource.isPlaying == true && Area5End.activeSelf ==false)
        {
            Area05Gate.SetActive(true);
            DeactivateAllSigns();
            Area5End.SetActive(true);
        }
        else if(PerfectParrySource.isPlaying == true && Area5End.activeSelf ==false)
        {
            Area05Gate.SetActive(true);
            DeactivateAllSigns();
            Area5End.SetActive(true);
        }

    }//Upd

    //#########################################################################
    //Functions


    public void SwitchTutorialSign(GameObject g)
    {
        // Leaves g as the only active entry of Signs; SetTutorialSign leaves the others as they
        // are.
        DeactivateAllSigns();
        g.SetActive(true);
    }//Switch

    public void SetTutorialSign(GameObject g)
    {
        g.SetActive(true);
    }//Switch
    
    public void DeactivateAllSigns()
    {
        for (int i = 0; i < Signs.Length; i++)
        {
            Signs[i].SetActive(false);
        }
    }//Deactivate all signs
}
