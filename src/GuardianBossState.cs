/*
 * Drives a boss that switches on its Animator once the player comes within AttackDistance, feeds
 * it a smoothed horizontal look value and a decaying shake-layer weight, and takes hits from
 * HitBox triggers. A hit is found through HitBoxInfo on the collider's parent chain and lowers
 * EnemyHealth.HP; a one-step counter then blocks further hits until the next FixedUpdate. While HP
 * is zero or less, FixedUpdate calls Die on every step. Die counts those steps to slow time,
 * scatter explosions, open the door and finally destroy the object.
 */
using UnityEngine;

#pragma warning disable 618 // Variable '...' is obsolete
#pragma warning disable 649 // Variable '...' is never assigned to, and will always have its default value null

public class GuardianBossState : MonoBehaviour
{
    public float AttackDistance = 150;

    public EnemyHealth Health;

    public Animator Anim;

	// Use this for initialization
	void Start () {
        Health.enabled = false;

        // The Close bool is set before the Animator is switched off; FixedUpdate turns it back on
        // and rebinds it once the player is near.
        Anim.SetBool("Close", true);
        Anim.enabled = false;
	}

    /// <summary>
    /// Hit gate: set to 1 on a hit and lowered on each FixedUpdate, so at most one hit lands
    /// between two fixed steps. It may go negative, which still allows hits.
    /// </summary>
    int OnCollisionCounter;
    /// <summary>
    /// Set by a parry-breaking hit and turned into a Parry trigger on the next FixedUpdate.
    /// </summary>
    bool perfectParryied = false;
    /// <summary>
    /// Number of Die calls so far; it times every stage of the death sequence.
    /// </summary>
    int count;
    /// <summary>
    /// Weight of animator layer 2. A hit sets it to 1 and it falls by 0.05 per step, reaching 0
    /// after 20 steps.
    /// </summary>
    float shakelayer;

    [Header("DieActions")]

    public GameObject Explosion;

    public Transform DieExploPosition;
    /// <summary>
    /// Half-width of the random cube around DieExploPosition where death explosions appear.
    /// </summary>
    public float Range;
    /// <summary>
    /// Die calls since the last small explosion.
    /// </summary>
    int dieCount;

    public Animator DoorAnim;

    float Dist;
    float lookDir;
    Vector3 look;

	void FixedUpdate () {

        OnCollisionCounter--;

        if (Health.HP <= 0f)
        {
            Anim.SetTrigger("Die");
            Die();
        }

        if(perfectParryied)
        {
            Anim.SetTrigger("Parry");
            perfectParryied = false;
        }


        //set look anim

        Dist = Vector3.Distance(PlayerBhysics.GetPlayerTranform().position, transform.position);

        look = (PlayerBhysics.GetPlayerTranform().position - transform.position).normalized;

        // Moves 5% of the way toward the x part of the unit direction to the player on each step;
        // from 0 toward 1 it reads 0.05, then 0.0975.
        lookDir = Mathf.Lerp(lookDir,look.x, 0.05f); //LINEAR INTERPOLATION

        Anim.SetFloat("LookDir", lookDir);

        if (Dist < AttackDistance)
        {
            if (Anim.enabled == false)
            {
                Anim.enabled = true;
                // Rebind runs only on the step the Animator is switched back on.
                Anim.Rebind();
            }
        }

        shakelayer -= 0.05f;
        shakelayer = Mathf.Clamp01(shakelayer);

        Anim.SetLayerWeight(2, shakelayer);
    }

    /// <summary>
    /// Called once per FixedUpdate while HP is zero or less, so count is a step count. Time slows
    /// on the 31st call. A small explosion appears every fifth call while count is under 250, 49 in
    /// all with the last at count 245. At 300 the door opens, a big explosion appears and the
    /// homing target is cleared. The object is destroyed at 303.
    /// </summary>
    void Die()
    {
        if (count == 30)
            TimeControl.SlowDown(1, 0.01f);

        Anim.SetTrigger("Die");
        count += 1;

        if (count < 250)
        {
            dieCount += 1;
        }

        if (dieCount > 4)
        {
            CreateDeathExplo();

            dieCount = 0;
        }

        if (count == 300)
        {
            DoorAnim.SetTrigger("Start");
            CreateDeathExploBig();
            HomingAttackControl.TargetObject = null;
        }

        if (count >= 303)
            Destroy(this.gameObject);
    }

    /// <summary>
    /// Spawns number explosions at 1.5 times scale, each adding 0.05 camera shake, and splits 0.5
    /// volume across them: with number 5, each child AudioSource gets 0.1.
    /// </summary>
    void CreateDie(int number)
    {
        for (int i = 0; i < number; i++)
        {
            Vector3 v = DieExploPosition.position;
            v += new Vector3(Random.Range(-Range, Range), Random.Range(-Range, Range), Random.Range(-Range, Range));
            GameObject DieExplo = Instantiate(Explosion, v, Quaternion.identity);
            HedgeCamera.Shakeforce += 0.05f;
            DieExplo.transform.localScale *= 1.5f;

            for (int t = 0; t < DieExplo.transform.childCount; t++)
            {
                Transform child = DieExplo.transform.GetChild(t);

                if (child && child.GetComponent<AudioSource>())
                {
                    child.GetComponent<AudioSource>().volume = 0.5f / number;
                }
            }
        }
    }

    void CreateDeathExplo()
    {
        Vector3 v = DieExploPosition.position;
        v += new Vector3(Random.Range(-Range, Range), Random.Range(-Range, Range), Random.Range(-Range, Range));
        Instantiate(Explosion, v, Quaternion.identity);
        HedgeCamera.Shakeforce += 0.05f;
    }


    void CreateDeathExploBig()
    {
        Vector3 v = DieExploPosition.position;
        v += new Vector3(Random.Range(-Range, Range), Random.Range(-Range, Range), Random.Range(-Range, Range));
        GameObject DieExplo = Instantiate(Explosion, v, Quaternion.identity);
        // Sets the scale to 5 outright instead of multiplying it, and adds four times the small
        // shake.
        DieExplo.transform.localScale = Vector3.one * 5;
        HedgeCamera.Shakeforce += 0.2f;
    }


    void ApplyHitRyno(HitBoxInfo h)
    {
        // Only hit boxes with ID 1 hurt this boss.
        if (h.ID == 1)
        {
            shakelayer = 1f;

            if (h.isParryBreak)
            {
                perfectParryied = true;
            }

            HedgeCamera.Shakeforce += 0.05f;

            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            // The raw damage passes through AttackEvents.GetDamageToDeal before it is taken from
            // HP.
            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
        }
    }

    /// <summary>
    /// Takes 110000 HP on every physics step spent inside a Pit trigger, which sends FixedUpdate
    /// into the death path once HP is zero or less.
    /// </summary>
    public void OnTriggerStay(Collider col)
    {
        if (col.tag == "Pit")
        {
            Health.HP -= 110000; 
        }
    }

    /// <summary>
    /// Searches with GetComponentInChildren from the collider's parent, then the grandparent, then
    /// the great-grandparent, and applies only the first match. A collider with no parent is
    /// ignored, and a hit closes the gate until the next step.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "HitBox")
            if (OnCollisionCounter <= 0)
            {
                //get script in children        
                if (col.transform.parent && col.transform.parent.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHitRyno(col.transform.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter = 1;
                }
                else
                {
                    //try get in parent parent
                    if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>())
                    {
                        ApplyHitRyno(col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>());
                        OnCollisionCounter = 1;
                    }
                    else
                    {
                        //parent parent parent

                        if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
                        {
                            ApplyHitRyno(col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                            OnCollisionCounter = 1;
                        }
                    }
                }

            }
    }
}
