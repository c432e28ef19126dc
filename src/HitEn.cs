/*
 * Handles hits on an enemy. A trigger tagged HitBox is traced up its hierarchy to the nearest
 * HitBoxInfo, and ApplyHit turns that into lost HP, player energy, armor loss and hit lag.
 * SendData then marks the hit on a GorilStateMachine's Hit data and fires the Parry animation for
 * parry-breaking hits. FixedUpdate and OnTriggerEnter share OnCollisionCounter, which limits the
 * enemy to one applied hit per physics step. Pit triggers drain HP separately.
 */
using UnityEngine;

public class HitEn : MonoBehaviour
{
    private float OnCollisionCounter;
    public EnemyHealth Health;
    public GameObject CustomEffect;
    public float CustomScale;

    public MonoBehaviour StateMachineScript;
    HitEnemyVariables H;

    public LerpLightColor LightDamage;
    void FixedUpdate()
    {

        // The counter is reset at the start of each physics step. While it is nonzero,
        // OnTriggerEnter ignores further hit boxes until this runs again, so several hit box
        // colliders entering in the same step deal damage only once.
        OnCollisionCounter = 0;

    }

    private void ApplyHit(HitBoxInfo h)
    {
        // Only hit boxes with ID 1 have any effect; any other ID is ignored entirely.
        if (h.ID == 1)
        {
            if(LightDamage != null)
            {
                LightDamage.ResetColor();
            }
            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
            if (h.isParryBreak)
            {
                Health.Armor = 0;
            }
            if(h.ForcedKnockback)
            {
                TimeControl.HitLag(0.03f);
            }
            CreateCutsomFX();
            SendData(h);

            if (CustomEffect)
            {
                // The custom effect spawns at the hit box's position, not at the contact point.
                // Its prefab scale is multiplied by CustomScale, so a value of 0.5 halves it.
                GameObject c = Instantiate(CustomEffect, h.transform.position, Quaternion.identity);
                c.transform.localScale *= CustomScale;
            }
        }

    }

    public void OnTriggerStay(Collider col)
    {
        if(col.tag == "Pit")
        {
            // This runs every physics step while the pit is overlapped, so HP falls by 100 per
            // step rather than once.
            Health.HP -= 100;
        }
    }

    void SendData(HitBoxInfo h)
    {
        if(StateMachineScript is GorilStateMachine)
        {
            // Hit data is written only for a GorilStateMachine; any other state machine script
            // still gets the Parry trigger below.
            H = ((GorilStateMachine)StateMachineScript).Hit;
            H.Hit = true;
            H.Parryed = h.isParryBreak;
        }
        if(h.isParryBreak)
        {
            StateMachineScript.GetComponent<Animator>().SetTrigger("Parry");
        }
    }

    void CreateCutsomFX()
    {

        if (CustomEffect)
        {
           
        }

    }


    public void OnTriggerEnter(Collider col)
    {

        if (col.tag == "HitBox" && OnCollisionCounter == 0 && enabled)
        {
            // A parented collider is resolved by searching upward. Each branch checks one ancestor
            // further up, from the parent to seven levels above the collider, and
            // GetComponentInChildren covers that ancestor's whole subtree, including the
            // collider's siblings. The first match wins: with Weapon/Blade/Edge colliding, Blade
            // is searched first, then Weapon. If nothing is found within seven levels, the hit is
            // dropped.
            if (col.transform.parent)
            {
                if (col.transform.parent.GetComponentInChildren<HitBoxInfo>())
                {

                    ApplyHit(col.transform.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
                else if (col.transform.parent.parent && col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {

                    ApplyHit(col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
                else if (col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {

                    ApplyHit(col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
                else if (col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {

                    ApplyHit(col.transform.parent.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
                else if (col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {

                    ApplyHit(col.transform.parent.parent.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
                else if (col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {

                    ApplyHit(col.transform.parent.parent.parent.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
                else if (col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.parent.parent.parent && col.transform.parent.parent.parent.parent.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {

                    ApplyHit(col.transform.parent.parent.parent.parent.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
            }
            else
            {
                // A collider with no parent must carry HitBoxInfo itself; its children are not
                // searched.
                HitBoxInfo info = col.GetComponent<HitBoxInfo>();
                if (info)
                {
                    ApplyHit(info);
                    OnCollisionCounter++;
                }
            }
        }
    }
}
