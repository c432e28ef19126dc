/*
 * Damages the player while they stand above this object. Each physics step it moves under the
 * player and fires an upward ray. When the first thing hit is tagged Player, it plays hit effects,
 * shakes the camera and subtracts DamagePerFrame.
 */
using UnityEngine;

public class HitPlayerRay : MonoBehaviour
{

    public float RayMaxDistance = 1000f;
    public GameObject DeathBox;

    RaycastHit hit;
    public float ShakeAmmount = 0.1f;
    public float DamagePerFrame = 0.5f;

    [Header("Effects")]
    public ParticleSystem HitParticle;
    public AudioSource HitSource;

    public ParticleSystem[] ZoneParticle;

    Transform Player;
    void Start()
    {
        for(int i = 0; i<ZoneParticle.Length;i++)
        {
            ZoneParticle[i].Play();
        }
        Player = PlayerBhysics.GetPlayerTranform();

    }

    private void Update()
    {
        if(HitParticle != null)
        {
            HitParticle.transform.position = Player.position;
        }
    }

    void FixedUpdate()
    {
        // DeathBox is switched off every step and switched back on below only while HP is at or
        // below zero.
        if(DeathBox.activeSelf)
        {
            DeathBox.SetActive(false);
        }

        Vector3 v = Player.position;
        // Only x and z follow the player.
        v.y = transform.position.y;
        transform.position = v;

        DoRay();

        if(PlayerHealthAndStats.PlayerHP <= 0)
        {
            DeathBox.SetActive(true);
        }




    }

    void DoRay()
    {
        if(Physics.Raycast(transform.position,Vector3.up, out hit))
        {
            if(hit.collider.tag == "Player")
            {

                if(HitParticle != null)
                {
                   HitParticle.Play();
                }
                if(HitSource != null)
                {
                    if(!HitSource.isPlaying)
                    {
                        HitSource.Play();
                    }
                }
                HedgeCamera.Shakeforce += ShakeAmmount;
                // Damage is applied per physics step, so 0.5 at 50 steps per second removes 25 HP
                // a second.
                PlayerHealthAndStats.PlayerHP -= DamagePerFrame;
            }
        }
        else
        {

            return;
        }
    }

}
