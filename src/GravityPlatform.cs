/*
 * Turns the stage when the player touches this platform. Contact starts a cycle: for about one
 * second of fixed steps the player is pulled toward a set point with its velocity zeroed while
 * particles play, then the stage turn fires, and once cycleTime passes 3.5 the cycle re-arms. The
 * turn is chosen from UseOtherDirections, Dir and RotateOverTime and is handed to the shared
 * StageRotation. An instant turn also starts a small counter that LateUpdate and FixedUpdate pass
 * between them, so the global realtime probe rebake flag is raised a frame later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

#pragma warning disable 649 // Variable '...' is never assigned to, and will always have its default value null

public class GravityPlatform : MonoBehaviour {

    /// <summary>
    /// Receives the turns: Rotate for instant ones, OverTimeRotation when RotateOverTime is set.
    /// </summary>
    public StageRotation Rot;

    /// <summary>
    /// Pulled toward PosToLerp, with its rigid body velocity zeroed, while cycleTime is below 1.
    /// </summary>
    public PlayerBhysics Player;

    public Transform PosToLerp;

    /// <summary>
    /// Seconds of fixed time since the cycle began. Below 1 is the pull phase, 1 or more fires the
    /// turn, and past 3.5 the cycle resets. A contact only starts a cycle while this is below 1.
    /// </summary>
    private float cycleTime;

    /// <summary>
    /// Index 0 plays through the pull and index 1 from 0.4 s on, so the array needs at least two
    /// entries.
    /// </summary>
    public ParticleSystem[] Particles;
  
    /// <summary>
    /// Index 0 plays on contact and index 1 on the default 180 degree turn.
    /// </summary>
    public AudioSource[] Sources;

    /// <summary>
    /// Stops an instant turn from firing again on later steps of the same cycle; cleared at reset.
    /// </summary>
    private bool done;

    /// <summary>
    /// Set by a player contact and cleared at reset; FixedUpdate does nothing while it is false.
    /// </summary>
    private bool active;

    /// <summary>
    /// 0 is idle, 1 means just turned, and 2 or more means a LateUpdate has passed since the turn.
    /// </summary>
    private int updateProbes;

    /// <summary>
    /// Imediate skips the lerp phase: cycleTime jumps to 99, so the rotation fires on the first active
    /// step.
    /// </summary>
    [Header("MoreDir")]

    public bool Imediate;

    /// <summary>
    /// When false, Dir is ignored and every turn is 180 degrees about forward.
    /// </summary>
    public bool UseOtherDirections;

    public StageRotationDirection Dir;

    [Header("FixedMode")]

    //instead of rotate, this will lerp between 2 rotations, could be useful

    public bool RotateOverTime;

    /// <summary>
    /// Lerp speed: the fraction of the remaining gap covered per step is Time.deltaTime times this.
    /// </summary>
    public float MoveSpeed = 10;

    /// <summary>
    /// Runs the cycle one physics step at a time. Time.deltaTime here returns the fixed step, so
    /// with 0.02 s and MoveSpeed 10 each step closes 20% of the gap to PosToLerp. After the 50
    /// steps of the pull phase about 0.8^50, roughly 0.001%, of the gap is left.
    /// </summary>
    void FixedUpdate ()
    {

        // The rebake is raised here, before any Update, so every probe renders it once whatever the
        // order of the LateUpdates that clear it.
        if(updateProbes >= 2)
        {
            // Testing >= rather than == matters: in frames without a fixed step LateUpdate keeps
            // counting past 2, and the flag is still raised on the next step.
            BakeRealTimeProbe.UpdateRealtimeProbes = true;
            updateProbes = 0;
        }

		if(active)
        {
            if(Imediate)
            {
                // Setting cycleTime to 99 also passes the reset check in the same step, so an
                // immediate platform re-arms right after rotating.
                cycleTime = 99;
                if (Particles[0].isPlaying == false)
                    Particles[0].Play();
            }

            if(cycleTime < 1)
            {
                if (Particles[0].isPlaying == false)
                    Particles[0].Play();

                // The second particle system starts only after 0.4 s of pulling, and never on an
                // immediate platform.
                if(cycleTime > 0.4f && Imediate == false)
                if (Particles[1].isPlaying == false)
                    Particles[1].Play();

                if (Imediate == false)
                {
                    Player.transform.position = Vector3.Lerp(Player.transform.position, PosToLerp.position, Time.deltaTime * MoveSpeed);
                    // Zeroing velocity on each step keeps physics from carrying the player away
                    // from the lerp target.
                    Player.rigid.velocity = Vector3.zero;
                }
            }
            else
            if(done == false)
            {
                    // The default path ignores Dir and plays Sources[1], which is the only place
                    // that second source is used.
                    if (UseOtherDirections == false)
                    {
                        done = true;
                        Sources[1].Play();
                        Rot.Rotate(180, TransformDirection.forward);
                        updateProbes = 1;
                    }
                    else
                    {
                        if (RotateOverTime)
                        {
                            // Over-time turns pass Euler angles; Reset0 and any other value pass
                            // nothing here.
                            if (Dir == StageRotationDirection.Left90)
                                Rot.OverTimeRotation(new Vector3(0, 0, 90)); else
                                if (Dir == StageRotationDirection.Right90)
                                Rot.OverTimeRotation(new Vector3(0, 0, -90)); else

                                if (Dir == StageRotationDirection.Forward90)
                                Rot.OverTimeRotation(new Vector3(90, 0, 0)); else

                                if (Dir == StageRotationDirection.Back90)
                                Rot.OverTimeRotation(new Vector3(-90, 0, 0)); else
                                if (Dir == StageRotationDirection.Flip180)
                                Rot.OverTimeRotation(new Vector3(0, 0, -180)); else

                                if (Dir == StageRotationDirection.Reset0)
                                { }

                        }
                        else
                        {
                            Debug.Log("DONE ROT");

                            done = true;
                            updateProbes = 1;

                            // The component is looked up twice, and DisableCollidersTime(5) runs
                            // only when it exists.
                            if(GetComponent<DeactivateCollidersForAwhile>())
                            GetComponent<DeactivateCollidersForAwhile>().DisableCollidersTime(5);

                            // Forward90 and Back90 turn about right, Left90 and Right90 turn about
                            // forward with opposite signs, and Reset0 applies one -90 turn about
                            // right only when the stage's rotation is not identity.
                            if (Dir == StageRotationDirection.Forward90)
                                Rot.Rotate(-90, TransformDirection.right); else
                                if (Dir == StageRotationDirection.Back90)
                                Rot.Rotate(90, TransformDirection.right); else
                                if (Dir == StageRotationDirection.Left90)
                                Rot.Rotate(90, TransformDirection.forward); else
                                if (Dir == StageRotationDirection.Right90)
                                Rot.Rotate(-90, TransformDirection.forward); else
                                if (Dir == StageRotationDirection.Flip180)
                                Rot.Rotate(180, TransformDirection.forward); else

                                if (Dir == StageRotationDirection.Reset0)
                                {
                                    //return to normal
                                    if (Rot.transform.rotation != Quaternion.identity)
                                        Rot.Rotate(-90, TransformDirection.right);
                                }
                        }
                    }

            }

            //reset as ok
            if(cycleTime > 3.5f)
            {
                // The increment below then leaves cycleTime at one fixed step rather than 0, which
                // still passes the contact check for values below 1.
                done = false;
                cycleTime = 0;
                active = false;
            }

            // cycleTime advances even with Imediate; from 99 it passes 3.5 at once, so that cycle
            // resets immediately.
            cycleTime += Time.fixedDeltaTime;
        }
	}

    void LateUpdate()
    {

        // A turn sets 1; the count delays the probe rebake by one frame.
        if(updateProbes>=1)
        {
            updateProbes += 1;
        }

    }

    /// <summary>
    /// Trigger and solid contacts start a cycle the same way; requiring both cycleTime below 1 and
    /// active false blocks restarts mid-cycle.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            if (cycleTime < 1 && active == false)
            {
                active = true;

                Sources[0].Play();
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (cycleTime < 1 && active == false)
            {
                active = true;

                Sources[0].Play();
            }
        }
    }
}
