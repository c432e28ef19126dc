/*
 * Launches an object toward the player after a delay and destroys it later, timing both in physics
 * steps.
 */
using UnityEngine;
public class FlyTowardsParticleControl : MonoBehaviour {

    public float Speed = 10;
    public float FlyWhen = 1;
    public float DestroyWhen = 3;

    Rigidbody rigid;
    float count;

    bool fly;
    public GameObject GoObject;
    private void Start()
    {
        rigid = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        count += Time.fixedDeltaTime;
      if (count>FlyWhen && fly==false)
        {
            fly = true;
            Vector3 direction = Vector3.Normalize(PlayerBhysics.GetPlayerTranform().position - transform.position);
            // Velocity is set once, toward the player's position at this moment, with no homing
            // afterward. With the default values the launch comes at 1 second and removal at 3
            // seconds.
            rigid.velocity = direction * Speed;
            GoObject.SetActive(true);
            // Detaching GoObject keeps it alive when this object is destroyed.
            GoObject.transform.parent = null;

        }

        if (count > DestroyWhen)
        {
            Destroy(gameObject);
        }
    }
}
