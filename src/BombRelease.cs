/*
 * Spawns a given number of bomb objects at one point, reseeding Unity's random generator before
 * each so every bomb launches differently.
 */
using UnityEngine;

public class BombRelease : MonoBehaviour
{

    public void CreateBombs(int ammount)
    {
        EnemyAttacks.IHB_GlobalCall(BombReleaseIHB);
        for (int i = 0; i < ammount; i++)
        {
            // Instantiate runs the bomb's Awake at once, so it draws from the state seeded with
            // rnd*(i+1), the same value stored in RandomInit.
            int rnd = UnityEngine.Random.Range(-34564371, 34564371);
            UnityEngine.Random.InitState(rnd*(i + 1));
            GameObject bomb = Instantiate(Bomb, BombPos.position, Quaternion.identity, null);
            if(bomb.GetComponent<CubeBomb>() != null)
            bomb.GetComponent<CubeBomb>().RandomInit = rnd*(i+1);
        }
    }
    public GameObject Bomb;
    public GameObject BombReleaseIHB;
    public Transform BombPos;
}
