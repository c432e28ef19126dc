/*
 * Each frame, keeps E.P playing while the attack level is L01 or L02 and stopped at any other
 * level. Play and Stop are called only when the state has to change.
 */
using UnityEngine;

public class PlayIfLevel : MonoBehaviour
{
    public EnergyColor E;

    // Update is called once per frame
    void Update()
    {
        if(PlayerHealthAndStats.Level == AttackLevel.L01 ||
            PlayerHealthAndStats.Level == AttackLevel.L02)
        {
            if(E.P.isPlaying == false)
            {
                E.P.Play();
            }
        }
        else
        {
            if (E.P.isPlaying)
            {
                E.P.Stop();
            }
        }
    }
}
