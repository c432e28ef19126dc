/*
 * Keeps the player's health and energy in static fields and turns energy into an attack level and
 * damage multipliers. It also drives the energy overlay, the level icons and the glow material.
 * Awake copies the inspector tuning into statics so the static AddEnergy and other classes can use
 * it without an instance. AddEnergy raises energy and restarts a hold timer. Update clamps the
 * values, drains energy once the timer runs out, recomputes the level, and fades the glows and the
 * hit pitch.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerHealthAndStats : MonoBehaviour
{
    public static float PlayerHP;
    public static float Energy;
    public static float EnergyOnHit;
    public static float EnergyOnKill;
    public static float EnergyOnPerfect;
    public static float EnergyOnNormal;
    public static float EnergyLossOnHit;

    public static float Level01;
    public static float Level02;
    /// <summary>
    /// Recomputed every frame in Update from Energy against Level01 and Level02; PlayIfLevel reads
    /// it.
    /// </summary>
    public static AttackLevel Level;

    public float energyOnHit;
    public float energyOnKill;
    public float energyOnPerfect;
    public float energyOnNormal;
    public float energyLossOnHit;

    public static float PlayerMaxHp = 100;
    public static float AttackLevelNumber = 1;
    [Header("New Enegy")]
    public Image OverEnergyImage;
  
    public float level01 = 45;
    public float level02 = 75;
    public float EnergyMax = 500;

    /// <summary>
    /// AddEnergy sets EnergyHoldTimer to KeepEnergyTimeGlobal, and while the timer is positive
    /// Update does not drain energy.
    /// </summary>
    static float KeepEnergyTimeGlobal;
    static float EnergyHoldTimer;

    public float DepleteOverTime = 0.01f;
    public float KeepEnergyTime = 1;

    public static float AttackMultiplier01;
    public static float AttackMultiplier02;

    public float attackMultiplier01 = 1.35f;
    public float attackMultiplier02 = 1.75f;


    public float[] CharacterMultiplier;

    public Material GlowMat;
    public static float DamageGlow;
    public static float GoodGlow;

    [Header("UiHitParticles")]
    public GameObject Icon2X;
    public GameObject Icon3X;
    [Header("HitAudio")]
    public float IncreaceOnHit = 0.01f;

    public static float IncreaceOnHitGlobal;
    public float MinPitch = 1f;
    public float MaxPitch = 1.2f;
    public static float Pitch { set; get; }
    public static float p;
    float pitchSustain = -0.6f;
    float t;
    void Awake()
    {
        // Health is refilled only outside a tour; during a tour the static PlayerHP keeps its
        // current value.
        if (!Tour.InTour)
        {
            PlayerHP = PlayerMaxHp;

        }
        // Energy restarts at zero every time, even during a tour.
        Energy = 0;
        EnergyOnHit = energyOnHit;
        EnergyOnKill = energyOnKill;
        EnergyOnPerfect = energyOnPerfect;
        EnergyOnNormal = energyOnNormal;
        EnergyLossOnHit = energyLossOnHit;

        IncreaceOnHitGlobal = IncreaceOnHit;
        Level01 = level01;
        Level02 = level02;
        KeepEnergyTimeGlobal = KeepEnergyTime;

        // Both multipliers are scaled by the selected character's entry, so CharacterMultiplier
        // needs an index for every value of CharcterAnimatorChange.Character.
        AttackMultiplier01 = attackMultiplier01 * CharacterMultiplier[CharcterAnimatorChange.Character];
        AttackMultiplier02 = attackMultiplier02 * CharacterMultiplier[CharcterAnimatorChange.Character];
    }

    // Update is called once per frame
    void Update()
    {

        // Update clamps energy to EnergyMax (500 by default), while AddEnergy clamps each gain to
        // 100.
        Energy = Mathf.Clamp(Energy, 0, EnergyMax);
        PlayerHP = Mathf.Clamp(PlayerHP, -1, PlayerMaxHp);
        float Ratio = Energy / EnergyMax;
        if (Ratio < 0)
        {
            Ratio = 0;
        }
        // The overlay is invisible below 80 energy; from 80 up its alpha is Energy / EnergyMax.
        // For example, 90 / 500 gives an alpha of 0.18.
        Color Cur = OverEnergyImage.color;
        if (Energy < 80)
        {
            Cur.a = 0;
        }
        else
        {
            Cur.a = Ratio;
        }
        OverEnergyImage.color = Cur;
        EnergyHoldTimer -= Time.deltaTime;
        if (EnergyHoldTimer < 0)
        {
            // Energy drains by DepleteOverTime per second only after the hold timer has passed
            // zero.
            Energy -= DepleteOverTime * Time.deltaTime;
        }
        // With the defaults 45 and 75, energy 30 gives L00 (number 1), energy 50 gives L01 (2),
        // and 75 or more gives L02 (3).
        if (Energy < Level01)
        {
            Level = AttackLevel.L00;
            AttackLevelNumber = 1;
        }
        else if (Energy < Level02)
        {
            Level = AttackLevel.L01;
            AttackLevelNumber = 2;
        }
        else
        {
            Level = AttackLevel.L02;
            AttackLevelNumber = 3;
        }
        // Only L02 shows the 3X icon and turns the glow on; L01 shows the 2X icon, and L00 hides
        // both.
        if (Level == AttackLevel.L02)
        {
            Icon3X.SetActive(true);
            Icon2X.SetActive(false);

            GlowMat.SetFloat("_Glow", 1);
        }
        else if (Level == AttackLevel.L01)
        {
            Icon3X.SetActive(false);
            Icon2X.SetActive(true);
            GlowMat.SetFloat("_Glow", 0);
        }
        else
        {
            Icon3X.SetActive(false);
            Icon2X.SetActive(false);
            GlowMat.SetFloat("_Glow", 0);
        }
        // Both glows decay toward 0 by a frame-rate scaled lerp. AddEnergy sets GoodGlow to 2, so
        // the gain colour flashes and then fades.
        DamageGlow = Mathf.Lerp(DamageGlow, 0, Time.deltaTime * 11);
        GoodGlow = Mathf.Lerp(GoodGlow, 0, Time.deltaTime * 11);
        GlowMat.SetFloat("_HurtColorSlider", DamageGlow);
        GlowMat.SetFloat("_GainColorSlider", GoodGlow);
        // p counts down every frame. Once p is below pitchSustain (-0.6), Pitch drops by 2 per
        // second, and it is always held between MinPitch and MaxPitch.
        p -= Time.deltaTime;
        if (p < pitchSustain)
        {
            Pitch -= Time.deltaTime * 2.0f;
        }
        Pitch = Mathf.Clamp(Pitch, MinPitch, MaxPitch);
        t = p;
    }

    public static void AddEnergy(float energy)
    {
        GoodGlow = 2;
        EnergyHoldTimer = KeepEnergyTimeGlobal;
        // The gain is scaled by the difficulty multiplier: 10 energy with a multiplier of 1.5 adds
        // 15. Energy is then held between 0 and 100.
        Energy += energy * Dificulty.EnergyGainMultiplier;
        Energy = Mathf.Clamp(Energy, 0, 100);
    }
}
