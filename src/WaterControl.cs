/*
 * Applies water physics to the player. OnTriggerStay on a Water trigger sets IsUnderWater, stores
 * the water bounds and zeroes WaterCount; FixedUpdate then applies float or drag and foam. Leaving
 * is detected by absence: WaterCount climbs each step, and on reaching 3 without a refresh it
 * fires the exit boost and splash. IsUnderWater is static, shared by every instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaterControl : MonoBehaviour
{
    private PlayerBhysics Player;
    //Logic
    public static bool IsUnderWater;
    float UnderWaterCounter;
    //Components
    public Collider MainCollider;
    //Internal
    Bounds B_Col;
    //Effects
    public ParticleSystem[] WaterEnterParticle;
    public AudioSource WaterHitSource;
    public ParticleSystem[] WaterBubblesPlayerParticle;
    //Attributes
    public float WaterDrag = 1.01f;
    public float WaterFloat = 0.1f;
    public float WaterEnterForce = 1.4f;
    public float WaterExitForce = 1.2f;
    public float WaterInsideFoamAmm = 0.7f;
    /// <summary>
    /// Starts at 20 so that the exit branch, which needs exactly 3, cannot fire before any water
    /// contact.
    /// </summary>
    int WaterCount = 20;
       
	// Use this for initialization
	void Start () {
        Player = GetComponent<PlayerBhysics>();
        IsUnderWater = false;   
    }
	void FixedUpdate ()
    {
        WaterCount++;
        //01 - Leaving the water
        if (WaterCount == 3)
        {

            UnderWaterCounter = 0;
            IsUnderWater = false;
            // Exit multiplies velocity, so WaterExitForce 1.2 turns a speed of 10 into 12.
            Player.rigid.velocity *= WaterExitForce;
            //Effects
            WaterHitSource.Play();
            for(int i = 0; i < WaterEnterParticle.Length; i++)
            {
                WaterEnterParticle[i].Play();
            }

        }
    

        if (IsUnderWater == true) {
            WaterEffects(BoundsContainedPercentage(MainCollider.bounds, B_Col));
            UnderWaterCounter++;
		}
	}
    //FUNCTIONS
    //#######################################################################
    void WaterEffects(float amm)
    {

        // Airborne, the player gains WaterFloat upward speed each step. Grounded, horizontal speed
        // is divided by WaterDrag, so 1.01 loses about 1% per step.
        if (Player.Grounded == false)
            Player.rigid.velocity = new Vector3(Player.rigid.velocity.x, Player.rigid.velocity.y + WaterFloat, Player.rigid.velocity.z);
        else
            Player.rigid.velocity = new Vector3(Player.rigid.velocity.x / WaterDrag, Player.rigid.velocity.y, Player.rigid.velocity.z / WaterDrag);

        //Particles
        if(amm < WaterInsideFoamAmm && Player.SpeedMagnitude > 10)
        {
            for(int i = 0; i < WaterBubblesPlayerParticle.Length; i++)
            {
                WaterBubblesPlayerParticle[i].Emit(1);
            }
        }
    }//w f e
    //#######################################################################

    void OnTriggerStay(Collider col)
    {

        if (col.tag == "Water")
        {
            if (IsUnderWater == false)
            {
                // Only on entry, since later stays see IsUnderWater true; the division by 1.4
                // turns a speed of 14 into 10.
                Player.rigid.velocity /= WaterEnterForce;
                //Effects
                WaterHitSource.Play();
                for (int i = 0; i < WaterEnterParticle.Length; i++)
                {
                    WaterEnterParticle[i].Play();
                }
            }

            WaterCount = 0;
            B_Col = col.bounds;
            IsUnderWater = true;
        

        }
    }//On Trigger stay



    // Returns a value [0,1]. 0 meaning 'obj' is totally inside
    // 'region', 1 meaning 'obj' doesn't intersect 'region' at all
    static float BoundsContainedPercentage(Bounds obj, Bounds region)
    {
        float metric = 1.0f;
        for (int i = 0; i < 3; ++i)
        {
            // Overhang on each axis: obj y 0..2 against region y -10..1 (centre -4.5) gives 2 - 1
            // = 1, factor 1 - 1/2 = 0.5. If the other axes are inside, their negative distance
            // clamps to a factor of 1, and 0.5 is returned.
            float distance = (obj.min[i] > region.center[i])
                ? obj.max[i] - region.max[i]
                : region.min[i] - obj.min[i];
            metric *= Mathf.Clamp01(1 - distance / obj.size[i]);
        }
        return 1.0f - metric;
    }//def

}//end class
