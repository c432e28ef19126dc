/*
 * Damages the player and kills enemies that touch the lava, through both trigger and solid
 * contact. Each stay call drains a small amount from the shared player HP, shakes the camera,
 * plays the lava sound and moves the lava particle to the player. Once HP reaches zero it also
 * subtracts the larger initial amount and marks the player's HurtControl dead. Unless
 * NoEnemyDamage is set, enemies have their EnemyHealth HP set to -1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LavaDamage : MonoBehaviour
{

  public ParticleSystem LavaParticle;


  public bool NoEnemyDamage;

  /// <summary>
  /// This amount is taken on every stay call, so total damage depends on how long contact lasts.
  /// </summary>
  public static float LavaDamageBaseStage = 0.16f;
  public static float LavaDamageBaseStageInitial = 10f;

  public ParticleSystem ParticleToPlay;

  public int CheckTime = 2;
  int check;

  void KillEnemy(EnemyHealth enemyHpScript)
  {

    enemyHpScript.HP = -1;

  }

  void FixedUpdate()
  {


    check++;

    // Disabling stops FixedUpdate, which leaves check above CheckTime for good. Only the trigger
    // path waits on this short delay; the collision path does not check it.
    if (check > CheckTime)
    {
      this.enabled = false;
    }

  }

  public void OnTriggerStay(Collider col)
  {

    if (col.transform.transform.tag == "Player")
    {
      if (check > CheckTime)
      {
        PlayerHealthAndStats.PlayerHP -= LavaDamageBaseStage;
        AudioSource audioS = LavaParticle.GetComponent<AudioSource>();

        HedgeCamera.Shakeforce = 0.3f;

        if (!audioS.isPlaying)
          audioS.Play();

        LavaParticle.transform.position = col.transform.position;
        LavaParticle.gameObject.SetActive(true);

        if (ParticleToPlay)
        {

          ParticleToPlay.Play();

        }


        // HP is shared and static, so death checks here react to damage from any source.
        if (PlayerHealthAndStats.PlayerHP <= 0)
        {


          if (col.transform.root.GetComponentInChildren<HurtControl>())
          {
            HurtControl hurtScriptt = col.transform.root.GetComponentInChildren<HurtControl>();
            // HP is pushed further below zero by the larger amount before the player is flagged
            // dead.
            PlayerHealthAndStats.PlayerHP -= LavaDamageBaseStageInitial;
            hurtScriptt.isDead = true;
          }

        }

      }

    }

    else
    {

      if (!NoEnemyDamage)
      {

        if (col.tag == "Enemy")
        {
          // Looks up EnemyHealth on the collider's own object or any of its ancestors.
          if (col.GetComponentInParent<EnemyHealth>())
          {

            KillEnemy(col.GetComponentInParent<EnemyHealth>());

          }

          else if (col.GetComponent<EnemyHealth>())
          {

            KillEnemy(col.GetComponent<EnemyHealth>());


          }

        }


      }

      // Any contact with something other than the player hides the lava particle, enemies
      // included.
      LavaParticle.gameObject.SetActive(false);

    }

  }

  public void OnTriggerExit(Collider col)
  {
    if (col.transform.transform.tag == "Player")
    {

      LavaParticle.gameObject.SetActive(false);


    }

  }



  public void OnCollisionEnter(Collision col)
  {

    if (col.transform.tag == "Player")
    {

      // Touching down costs the larger initial amount once and triggers a hurt reaction with type
      // 0.
      if (col.transform.root.GetComponentInChildren<HurtControl>())
      {
        PlayerHealthAndStats.PlayerHP -= LavaDamageBaseStageInitial;

        HurtControl hurtScriptt = col.transform.root.GetComponentInChildren<HurtControl>();

        hurtScriptt.GetHurt(0);

      }

      // This sound comes from the particle's first child, separate from the stay sound on the
      // particle itself.
      LavaParticle.transform.GetChild(0).GetComponent<AudioSource>().Play();

    }

  }

  public void OnCollisionStay(Collision col)
  {

    if (col.transform.tag == "Player")
    {
      PlayerHealthAndStats.PlayerHP -= LavaDamageBaseStage;
      AudioSource audioS = LavaParticle.GetComponent<AudioSource>();

      HedgeCamera.Shakeforce = 0.3f;
      if (!audioS.isPlaying)
        audioS.Play();

      LavaParticle.transform.position = col.transform.position;
      LavaParticle.gameObject.SetActive(true);


      if (PlayerHealthAndStats.PlayerHP <= 0)
      {


        if (col.transform.root.GetComponentInChildren<HurtControl>())
        {
          HurtControl hurtScriptt = col.transform.root.GetComponentInChildren<HurtControl>();
          PlayerHealthAndStats.PlayerHP -= LavaDamageBaseStageInitial;
          hurtScriptt.isDead = true;
        }

      }

    }

    // This check is not in an else, but a Player-tagged object can't also be tagged Enemy, so both
    // branches never apply to the same contact.
    if (!NoEnemyDamage)
    {

      if (col.gameObject.tag == "Enemy")
      {
        if (col.gameObject.GetComponentInParent<EnemyHealth>())
        {

          KillEnemy(col.gameObject.GetComponentInParent<EnemyHealth>());

        }

        else if (col.gameObject.GetComponent<EnemyHealth>())
        {

          KillEnemy(col.gameObject.GetComponent<EnemyHealth>());


        }

      }


    }

  }

  public void OnCollisionExit(Collision col)
  {

    if (col.transform.tag == "Player")
    {
      LavaParticle.gameObject.SetActive(false);

    }

  }

}
