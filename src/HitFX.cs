/*
 * Reacts when this trigger meets a collider tagged Enemy. It finds that enemy's EnemyHealth,
 * points the enemy health bar at it and plays the hit response. ApplyHitLag scales hit lag and
 * camera shake by the player's attack level. The effect prefab is spawned unless the enemy sets
 * IgnoreFX, and a kunai-type hit also destroys its parent object. The two static lookups search
 * upward through ancestors first, then from the hierarchy root.
 */
using UnityEngine;

public class HitFX : MonoBehaviour
{

    public GameObject FX;
    public float ShakeAmm;
    public bool isParticleTypeKunai;
    public float HitLag;
    public float LevelTwoLagIncreacE = 1;
    public float LevelThreeLagIncreacE = 1;
   
    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            EnemyHealth health;
            // The root check makes sure the enemy's hierarchy holds an EnemyHealth before either
            // lookup runs. Without one, health stays null and the full hit response still plays.
            if(col.transform.root.GetComponentInChildren<EnemyHealth>())
            {
                if (GetEnemyHpScriptInParents(col.transform))
                {
                    health = GetEnemyHpScriptInParents(col.transform);
                
                }
                else
                {
                    health = GetEnemyHpScriptInChild(col.transform);
                }
                EnemyBar.EnemyHealthSet(health);
            }
            else
            {
                health = null;
            }

            if(health == null)
            {
                if(!isParticleTypeKunai)
                {
                    ApplyHitLag();
                    // ClosestPoint is given the collider's own pivot, so when that pivot lies
                    // inside the collider the effect appears at the pivot itself.
                    Instantiate(FX, col.ClosestPoint(col.transform.position), Quaternion.identity);
                }
                else
                {
                    ApplyHitLag();
                    // Kunai-type hits spawn the effect at this object rather than on the enemy,
                    // then destroy this object's parent.
                    Instantiate(FX, transform.position, Quaternion.identity);
                    Destroy(transform.parent.gameObject);
                }
            }
            else
            {
                if(!health.IgnoreFX)
                {
                    if(!isParticleTypeKunai)
                    {
                        ApplyHitLag();
                        Instantiate(FX, col.ClosestPoint(col.transform.position), Quaternion.identity);
                    }
                    else
                    {
                       ApplyHitLag();
                       Instantiate(FX, transform.position, Quaternion.identity);
                       Destroy(transform.parent.gameObject);
                    }
                    
                }
                else
                {
                    // With IgnoreFX set, hit lag and kunai destruction still happen; only the
                    // effect prefab is skipped.
                    if (!isParticleTypeKunai)
                    {
                       ApplyHitLag();
                    }
                    else
                    {
                       ApplyHitLag();
                       Destroy(transform.parent.gameObject);
                    }
                }
            }


        }
    }

    void ApplyHitLag()
    {
        // Each attack level scales both outputs. For example, HitLag 0.05, ShakeAmm 0.2 and
        // LevelThreeLagIncreacE 2 give 0.1 of hit lag and add 0.3 shake at L02. Any other level
        // applies nothing. Shakeforce is added to, so rapid hits stack shake.
        if (PlayerHealthAndStats.Level == AttackLevel.L00)
        {
            TimeControl.HitLag(HitLag);
            HedgeCamera.Shakeforce += ShakeAmm;
        }
        else if (PlayerHealthAndStats.Level == AttackLevel.L01)
        {
            TimeControl.HitLag(HitLag * LevelTwoLagIncreacE);
            HedgeCamera.Shakeforce += ShakeAmm * 1.1f;
        }
        else if (PlayerHealthAndStats.Level == AttackLevel.L02)
        {
            TimeControl.HitLag(HitLag * LevelThreeLagIncreacE);
            HedgeCamera.Shakeforce += ShakeAmm * 1.5f;
        }
    }

    public static EnemyHealth GetEnemyHpScriptInParents(Transform obj)
    {
        // Starts with the object's own subtree, then climbs one parent per branch up to seven
        // levels. It returns the first EnemyHealth found beneath the nearest such ancestor, or
        // null.
        if (obj.GetComponentInChildren<EnemyHealth>())
        {
            return obj.GetComponentInChildren<EnemyHealth>();
        }
        else if (obj.parent.GetComponentInChildren<EnemyHealth>())
        {
            return obj.parent.GetComponentInChildren<EnemyHealth>();
        }
        else if (obj.parent.parent.GetComponentInChildren<EnemyHealth>())
        {
            return obj.parent.parent.GetComponentInChildren<EnemyHealth>();
        }
        else if (obj.parent.parent.parent.GetComponentInChildren<EnemyHealth>())
        {
            return obj.parent.parent.parent.GetComponentInChildren<EnemyHealth>();
        }
        else if (obj.parent.parent.parent.parent.GetComponentInChildren<EnemyHealth>())
        {
            return obj.parent.parent.parent.parent.GetComponentInChildren<EnemyHealth>();
        }
        else if (obj.parent.parent.parent.parent.parent.GetComponentInChildren<EnemyHealth>())
        {
            return obj.parent.parent.parent.parent.parent.GetComponentInChildren<EnemyHealth>();
        }
        else if (obj.parent.parent.parent.parent.parent.parent.GetComponentInChildren<EnemyHealth>())
        {
            return obj.parent.parent.parent.parent.parent.parent.GetComponentInChildren<EnemyHealth>();
        }
        else if (obj.parent.parent.parent.parent.parent.parent.parent.GetComponentInChildren<EnemyHealth>())
        {
            return obj.parent.parent.parent.parent.parent.parent.parent.GetComponentInChildren<EnemyHealth>();
        }
        else
        {
            return null;
        }
    }

    public static EnemyHealth GetEnemyHpScriptInChild(Transform obj)
    {
        // Searches the entire hierarchy under the topmost transform and returns the first
        // EnemyHealth in it, or null.
        if (obj.root.GetComponentInChildren<EnemyHealth>())
        {
            return obj.transform.root.GetComponentInChildren<EnemyHealth>();
        }
        else
        {
            return null;
        }
    }
}
