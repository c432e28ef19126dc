/*
 * Physics bomb launched in a random cone with random spin and pulled down by its own gravity
 * force. Its collider switches on only after a set number of physics steps, and its first contact
 * after that spawns an explosion and removes the bomb.
 */
using UnityEngine;

public class CubeBomb : MonoBehaviour
{
    public Rigidbody rigid;
    public float StartVelocity;
    public float StartTorque;
    public int EnableColliderTime = 20;
    public GameObject ExplosionObject;
    public Collider collid;
    int count;
    public int RandomInit;
    public float ConeSize = 0.5f;
    public float Gravity = 6;
    bool exploded;
    // Use this for initialization
    void Awake()
    {
        // insideUnitCircle is a 2D point, so the tilt direction lies in the XY plane before a
        // random spin around Y; ConeSize sets how far from straight up the launch leans.
        Vector3 rndSphere = UnityEngine.Random.insideUnitCircle;
        float deg = UnityEngine.Random.RandomRange(-9999, 9999);
        Vector3 cone = Vector3.SlerpUnclamped(Vector3.up, rndSphere, ConeSize).normalized;
        cone = Quaternion.AngleAxis(deg, Vector3.up) * cone;
        rigid.velocity = cone * StartVelocity;
        float f = UnityEngine.Random.Range(0f, 1f);
        Vector3 upright = Vector3.Lerp(transform.up, transform.right, f);
        rigid.AddTorque(upright * StartTorque, ForceMode.VelocityChange);
    }
    void FixedUpdate()
    {
        count += 1;
        // EnableColliderTime counts FixedUpdate steps, not seconds: 20 steps is 0.4 s at the
        // default 0.02 s step.
        if (count > EnableColliderTime)
        {
            collid.enabled = true;
        }
        rigid.AddForce(Vector3.up * -Gravity, ForceMode.Acceleration);
    }
    /// <summary>
    /// Any contact with the collider enabled explodes the bomb, once.
    /// </summary>
    void OnCollisionStay(Collision col)
    {
        // Destroy only takes effect at frame end, so without this flag further contacts in the
        // same frame would spawn more explosions.
        if (exploded) return;
        exploded = true;
        GameObject explosion = Instantiate(ExplosionObject, transform.position, transform.rotation, null);
        Destroy(gameObject);
    }
}
