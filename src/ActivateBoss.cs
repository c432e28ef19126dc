/*
 * Keeps the boss scripts and objects off from Start until the player first comes within Distance
 * units, then switches them all on once and disables itself so the check stops.
 */
using UnityEngine;

public class ActivateBoss : MonoBehaviour
{
    [Header("Scripts")]
    public MonoBehaviour[] BossScript;
    public GameObject[] BossObj;
    public float Distance = 200;
    void Start()
    {
        DoYourThing(false);
    }
    void Update()
    {
        if (Vector3.Distance(PlayerBhysics.PlayerTransform.position, transform.position) < Distance&&enabled)
        {
            DoYourThing(true);
            enabled = false;
        }
    }
    public void DoYourThing(bool toggle)
    {
        for (int a = 0; a < BossScript.Length; a++)
        {
            BossScript[a].enabled = toggle;
        }
        for (int a = 0; a < BossObj.Length; a++)
        {
            BossObj[a].SetActive(toggle);
        }
    }
}
