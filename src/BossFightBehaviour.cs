using UnityEngine;

/// <summary>
/// The boss-fight camera and stage state. While enabled with LockCameraToBoss set, the lock-on
/// stays on BossTargetObject and the HedgeCamera is held behind the player facing the boss, at the
/// fight's distance and height. Boss scripts raise the static EndStage when the fight is over,
/// which ends the stage and gives the camera back.
/// </summary>
public class BossFightBehaviour : MonoBehaviour
{
    public static bool EndStage;

    public HedgeCamera Cam;
    public EnemyHealth HealthScript;
    public GameObject BossTargetObject;

    [Header("Camera")]
    public bool LockCameraToBoss = true;
    /// <summary>
    /// Holds the camera at LockedCameraDistance instead of CamDistanceNormal.
    /// </summary>
    public bool LockCameraStuck;
    // Distances are HedgeCamera.CameraMaxDistance values: negative is behind the player.
    public float CamDistanceNormal = -15;
    public float LockedCameraDistance = -15;
    public float CamHeight = 5;

    void Awake()
    {
        // Statics survive scene loads, so every stage starts with its fight not over.
        EndStage = false;
    }

    void LateUpdate()
    {
        if (EndStage)
        {
            LevelProgressControl.LevelOver = true;
            if (LockCameraToBoss)
            {
                LockCameraToBoss = false;
                LockCameraStuck = false;
                ReleaseCamera();
            }
            return;
        }

        // A cutscene that switches the HedgeCamera off has the camera to itself.
        if (LockCameraToBoss && BossTargetObject != null && Cam.enabled)
        {
            HomingAttackControl.TargetObject = BossTargetObject;
            Cam.CustomDistance = true;
            Cam.CameraMaxDistance = LockCameraStuck ? LockedCameraDistance : CamDistanceNormal;
            Cam.Height = CamHeight;

            // The camera keeps its heading, so turning it toward the boss puts it behind the
            // player on the line from the boss.
            Vector3 toBoss = BossTargetObject.transform.position - PlayerBhysics.GetPlayerTranform().position;
            toBoss.y = 0;
            if (toBoss != Vector3.zero)
                Cam.transform.rotation = Quaternion.LookRotation(toBoss);
        }
    }

    void OnDisable()
    {
        ReleaseCamera();
    }

    /// <summary>
    /// Back to the player's follow camera with its starting distance and height.
    /// </summary>
    void ReleaseCamera()
    {
        Cam.CustomDistance = false;
        Cam.Mode = 0;
        Cam.CameraMaxDistance = Cam.CameraMaxDistanceInitial;
        Cam.Height = Cam.iniHeightValue;
    }
}
