/*
 * Runs a timed ground hazard counted in physics ticks. ActivateDamageZone places the circle under
 * the player and restarts the count. For GC_PrepTime ticks the circle blinks with its collider
 * off. It then stays visible with the collider on until GC_Duration, and deactivates after that.
 */
using UnityEngine;

public class FloatSpecialAttacks : MonoBehaviour
{

    public GameObject GroundCircle;
    public Collider GC_Collider;
    int GC_Count;
    public int GC_Duration = 2000;
    public int GC_PrepTime = 200;
    // Use this for initialization
    void Start()
    {
        // Starting at GC_Duration keeps the circle inactive until its first activation.
        GC_Count = GC_Duration;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        GC_Count += 1;
        if (GC_Count < GC_Duration)
        {
            if (GC_Count < GC_PrepTime)
            {
                GC_Collider.enabled = false;
                GroundCircle.GetComponent<MeshRenderer>().enabled = SinnedClamp(50);
            }
            else
            {
                GroundCircle.GetComponent<MeshRenderer>().enabled = true;
                GC_Collider.enabled = true;
            }
        }
        else
        {
            GroundCircle.SetActive(false);
        }
    }

    public bool SinnedClamp(float speed)
    {

        // Rounding makes the result true only while sin is at least 0.5, which is one third of
        // each cycle. At speed 50 a cycle lasts about 0.126 seconds.
        int r = (int)Mathf.Round(Mathf.Sin(Time.time * speed));
        if (r > 0)
        {
            return true;
        }
        return false;
    }




    public void ActivateDamageZone()
    {
        GC_Count = 0;
        GroundCircle.GetComponent<AudioSource>().Play();
        GroundCircle.SetActive(true);
        Vector3 targetpos = new Vector3(PlayerBhysics.PlayerTransform.position.x, GroundCircle.transform.position.y, PlayerBhysics.PlayerTransform.position.z);
        GroundCircle.transform.position = targetpos;
    }


}
