/*
 * Applies damage to an EnemyHealth from player hitboxes and pits. A HitBox-tagged trigger is
 * matched to the first HitBoxInfo found under its parent, grandparent or great-grandparent, and at
 * most one hit counts between FixedUpdate resets.
 */
using UnityEngine;

public class HitChecker : MonoBehaviour
{
    float OnCollisionCounter;
    public EnemyHealth Health;
    private void FixedUpdate()
    {
        OnCollisionCounter = 0;
    }
    void ApplyHit(HitBoxInfo h)
    {
        // Only hitboxes with ID 1 do anything: they grant the player energy, subtract the damage
        // from GetDamageToDeal, zero the armour on parry breaks and add 0.05 s of hit-lag on
        // forced knockback.
        if (h.ID == 1)
        {
            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
            if (h.isParryBreak)
            {
                Health.Armor = 0;
            }
            if (h.ForcedKnockback)
            {
                TimeControl.HitLag(0.05f);
            }
        }
    }
    public void OnTriggerStay(Collider col)
    {
        if(col.tag == "Pit")
        {
            // Runs on each physics step that the collider stays in a pit, so HP drops by 100 per
            // step.
            Health.HP-=100;
        }
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "HitBox"&&OnCollisionCounter==0)
        {
            if (col.transform.parent && col.transform.parent.GetComponentInChildren<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.GetComponentInChildren<HitBoxInfo>());
                OnCollisionCounter++;
            }
            else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>());
                OnCollisionCounter++;
            }
            else
            if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                OnCollisionCounter++;
            }
        }
    }
}
