/*
 * On start, creates any missing art-unlock array of 256 false entries and any missing game-beaten
 * flag for indices 0 to 21, without touching keys that already exist.
 */
using UnityEngine;

public class InitialSet : MonoBehaviour
{
    void Start()
    {
        for(int i = 0; i < 22; i++)
        {
            if (!PlayerPrefs.HasKey("ArtUnlocked" + i))
            {
                PlayerPrefsX.SetBoolArray("ArtUnlocked" + i, new bool[256]);
            }
            if(!PlayerPrefs.HasKey("GameBeat" + i))
            {
                PlayerPrefsX.SetBool("GameBeat" + i, false);
            }
        }
    }
}
