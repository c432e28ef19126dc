/*
 * A turret that swings CannonCenter toward the player on the horizontal plane and counts FireCount
 * up while aimed within FacingThresold, or always when Immovable or IgnoreFacingThresold is set.
 * It spawns a warning spark past FireDelayWarningPoint and a bullet past FireDelay. CheckDist
 * repeats every CheckRate seconds and enables the component only near the main camera; the invoke
 * keeps running while the component is off.
 */
using UnityEngine;

public class FleetCannon : MonoBehaviour {

    //Cannon, the rotating part
    public Transform CannonCenter;
    //Where to look
    public Transform CannonHead;
    //Where bullets come out
    public Transform CannonFirePos;

    //Shooting target
    Transform Target;

    public float FacingThresold = 0.1f;


    public bool IgnoreFacingThresold;

    public float FireDelay = 0.3f;
    public float FireDelayWarningPoint = 0.2f;
    float FireCount;

    public bool Immovable;

    [Header("OjbectToFire")]
    public float MoveSpeed = 1;

    public GameObject Bullet;

    public AudioSource FireSound;

    public GameObject WarningSpark;
    bool Warned;

    float dot;

    [Header("Optimizer")]
    public float DistanceToEnable = 10000;
    public float CheckRate = 0.7f;

	// Use this for initialization
	void Start ()
    {
        Target = PlayerBhysics.GetPlayerTranform();
        InvokeRepeating("CheckDist", 0.1f, CheckRate);

        if (!Immovable)
        {
            Vector3 p = (Target.position - transform.position);
            p.y = 0;

            Quaternion rot_a = Quaternion.LookRotation(p, transform.forward);
            // A blend factor of 1 snaps straight to the aim on start.
            CannonCenter.rotation = Quaternion.Lerp(CannonCenter.rotation, rot_a, 1);
        }

        // Priming FireCount 0.1 below the warning point means that, with the defaults, the warning
        // comes 0.1 s and the shot 0.2 s after the cannon wakes.
        FireCount = FireDelayWarningPoint - 0.1f;
	}

    void CheckDist()
    {
        float dist = Vector3.SqrMagnitude(Camera.main.transform.position - transform.position);
        if (dist < DistanceToEnable)
        {
            if(!enabled)
            FireCount = FireDelayWarningPoint-0.1f;

            enabled = true;
            
        }
        else
        {
            // Going out of range clears FireCount; coming back in primes it again.
            FireCount = 0;
            enabled = false;
        }
    }


    // Update is called once per frame
    void Update () {

        if (!Immovable)
        {
            Vector3 p = (Target.position - transform.position);
            p.y = 0;

            Quaternion rot_a = Quaternion.LookRotation(p, transform.forward);
            CannonCenter.rotation = Quaternion.Lerp(CannonCenter.rotation, rot_a, Time.deltaTime * MoveSpeed);

            if (!IgnoreFacingThresold)
            {
                // The dot is inside the threshold when CannonCenter.right is nearly perpendicular
                // to the target; 0.1 allows about 5.7 degrees. Leaving that window restarts the
                // countdown and the warning.
                dot = Vector3.Dot(CannonCenter.right, p.normalized);
                if (dot < FacingThresold && dot > -FacingThresold)
                {
                    FireCount += Time.deltaTime;
                }
                else
                {
                    FireCount = 0;
                    Warned = false;
                }
            }
            else
            {
                FireCount += Time.deltaTime;
            }

        }
        else
        {
            FireCount+= Time.deltaTime;
        }


        if (WarningSpark!=null & FireCount > FireDelayWarningPoint & !Warned)
        {
            Warned = true;
            GameObject o = Instantiate(WarningSpark, CannonFirePos.position, Quaternion.identity);
        }

        if (FireCount > FireDelay)
        {
            if (FireSound)
            {
                FireSound.Play();
            }

            // The bullet's forward axis points along the fire position's negative right axis.
            Quaternion outtank = Quaternion.LookRotation(-CannonFirePos.right);
            GameObject o = Instantiate(Bullet, CannonFirePos.position, outtank);
            FireCount = 0;
            Warned = false;
        }
    }
}
