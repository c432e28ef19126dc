/*
 * Polls every InvokeSpeed seconds and enables this object's Animator only while the player is
 * near.
 */
using UnityEngine;

public class ActivateAnimatorOnDistance : MonoBehaviour
{
    public float Distance = 300;
    public float InvokeSpeed = 0.1f;
    private Animator Anim;
    private Transform Player;
    void Start()
    {
        Anim = GetComponent<Animator>();
        Player = PlayerBhysics.GetPlayerTranform();
        InvokeRepeating("FakeUpdate", 0, InvokeSpeed);
    }
    void FakeUpdate()
    {
        // Squared distance times 0.002 is compared, so with Distance 300 the cutoff is a squared
        // distance of 150000, about 387 units.
        float dist = (Vector3.SqrMagnitude(Player.position-transform.position))*0.002f;
        if (dist < Distance)
        {
            Anim.enabled = true;
        }
        else
        {
            Anim.enabled = false;
        }
    }
}
