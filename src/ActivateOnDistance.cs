/*
 * Keeps this object active only while the player is near, checked on a repeating timer.
 */
using UnityEngine;

public class ActivateOnDistance : MonoBehaviour
{
    private Transform Player;
    public float PlayerDistance = 400;
    public float RepeatRate = 0.4f;
    public float RandomRate = 0.4f;
    void Start()
    {
        Player = PlayerBhysics.GetPlayerTranform();
        // Each instance picks its interval once, 0.4 to 0.8 s with the defaults, so the checks
        // spread over frames.
        InvokeRepeating("FakeUpdate", 0, RepeatRate + Random.Range(0, RandomRate));
    }
    void OnDestroy()
    {
        CancelInvoke();
    }
    void FakeUpdate()
    {
        float dist = (Vector3.SqrMagnitude(Player.position - transform.position))*0.002f;
        if (dist < PlayerDistance)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
