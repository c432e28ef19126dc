/*
 * On Start, sets its audio sources to the shared pitch in PlayerHealthAndStats and activates
 * whichever of its first three objects matches the player's attack level.
 */
using UnityEngine;

public class FindHitFx : MonoBehaviour {

    public GameObject[] Obj;
    public AudioSource[] Sources;

	// Use this for initialization
	void Start () {
        ScoreManager.ScoreTimeCount = 0;
        SetPitch();

        if (PlayerHealthAndStats.Level == AttackLevel.L00)
        {
            Obj[0].SetActive(true);
        }
        else if (PlayerHealthAndStats.Level == AttackLevel.L01)
        {
            Obj[1].SetActive(true);
        }
        else if (PlayerHealthAndStats.Level == AttackLevel.L02)
        {
            Obj[2].SetActive(true);
        }
    }


    void SetPitch()
    {
        for (int i = 0; i < Sources.Length; i++)
        {
            Sources[i].pitch = PlayerHealthAndStats.Pitch;
        }

        // Raising the shared pitch makes each later spawn sound higher: 1.0 here, 1.03 for the
        // next one.
        PlayerHealthAndStats.Pitch += 0.03f;
        PlayerHealthAndStats.p = 0;
    }
}
