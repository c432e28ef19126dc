using UnityEngine;

/// <summary>
/// Starts a boss fight on player contact and undoes it on death or checkpoint restart. Starting
/// locks the camera, fires the boss Start trigger and activates the listed objects. Resetting
/// restores boss health, disables the camera lock and deactivates those objects.
/// </summary>
public class StartBossFightOnHit : MonoBehaviour
{
    public Animator BossAnimator;
    public HurtControl Hurt;
    public BossFightBehaviour CameraLockScript;
    public GameObject[] ObjectsToActivate;
    public Collider col;
    public bool DestroyOnHit = true;


    void Update()
    {
        // The collider is off while the player is dying (deadCounter at 129 or more), the stage is
        // ending, or a checkpoint restart is pending, so the fight can't restart during those
        // states.
        if (Hurt.deadCounter >= 129 || BossFightBehaviour.EndStage || HurtControl.RestartCheckpoint)
        {
            col.enabled = false;
        }
        else
        {
            col.enabled = true;
        }

        // Runs every frame while the condition holds, so the Reset trigger and the health refill
        // repeat until it clears.
        if (Hurt.deadCounter >= 129)
        {
            ResetThing();
        }
        if (BossFightBehaviour.EndStage)
        {
            CameraLockScript.enabled = true;
        }

        if (HurtControl.RestartCheckpoint)
        {
            ResetThing();
            
        }
    }

    void ResetThing()
    {
        BossAnimator.ResetTrigger("Start");
        BossAnimator.SetTrigger("Reset");
        CameraLockScript.HealthScript.HP = CameraLockScript.HealthScript.MaxHealth;
        CameraLockScript.enabled = false;

        for (int i = 0; i < ObjectsToActivate.Length; i++)
        {
            ObjectsToActivate[i].SetActive(false);
        }
    }

    void DoTheThing()
    {
        HedgeCamera.CamType = 1;
        CameraLockScript.enabled = true;
        BossAnimator.ResetTrigger("Reset");
        BossAnimator.SetTrigger("Start");
        // Destroy is deferred to the end of the frame, so the loop below still activates the
        // objects.
        if(DestroyOnHit)
            Destroy(this.gameObject);

        for (int i = 0; i < ObjectsToActivate.Length; i++)
            ObjectsToActivate[i].SetActive(true);
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "Player")
        {
            DoTheThing();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.tag == "Player")
        {
            DoTheThing();
        }
    }
}
