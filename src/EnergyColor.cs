/*
 * Sets a particle system's start color from the player's attack level in PlayerHealthAndStats,
 * either once or, when Always is set, every frame.
 */
using UnityEngine;

public class EnergyColor : MonoBehaviour {

	public Color Level00  = Color.white;
	public Color Level01 = Color.white; 
	public Color Level02 = Color.white; 

	public ParticleSystem P{ get; set; }

	public bool Old;
	public bool Always;

    public HitBoxInfo DamageScript;
    private float dmg;
    private bool gotInitDamage;

    void Start () {

		if(GetComponent<ParticleSystem>())
		{
			P = GetComponent<ParticleSystem>();
		}
	}

	void Update()
	{
        // With Always false the component turns itself off but still recolors in this frame, so
        // Update does its work a single time.
        if (!Always)
        {
            enabled = false;
        }

		Do();
	}
		

	public void DoAndPlay()
	{
		if(P!=null)
		{
			P.Play ();
		}
		Do();
	}

    void SetDMG()
    {
        if (DamageScript != null)
        {
            dmg = DamageScript.Damage;
        }
    }

	public void Do () {

        SetDMG();

        if (P!=null)
		{
            // MainModule is a struct handle, but setting startColor on this copy still changes the
            // particle system. A level other than the three listed leaves the color as it was.
            var main = P.main;

			if(PlayerHealthAndStats.Level == AttackLevel.L00)
			{
				main.startColor = Level00;

                if (DamageScript != null)
                {
                }

            }
			else if(PlayerHealthAndStats.Level == AttackLevel.L01)
			{
                main.startColor = Level01;

                if (DamageScript != null)
                {
                }


            }
			else if(PlayerHealthAndStats.Level == AttackLevel.L02)
			{
                main.startColor = Level02;
               
                if (DamageScript != null)
                {
                }


            }
		}
	}

	public void DoSansP () {
	
	}
}
