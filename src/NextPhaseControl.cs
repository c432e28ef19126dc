/*
 * Advances phases as the attached EnemyHealth's HP falls below each entry of PhaseThresholds,
 * checked every physics step. HasChanged lets each threshold fire once. Firing can trigger the
 * stage animator, refill HP, play particles, set the animator speed, activate object groups and
 * fire an indexed trigger.
 */
using UnityEngine;

public class NextPhaseControl : MonoBehaviour
{
    public int PhaseIndex { get; set; }
    Animator Anim;
    EnemyHealth Hp;
    public GameObject RefillIHB;
    public Animator StageAnimator;
    public float[] PhaseThresholds;
    public float[] PhaseSpeeds;
    bool[] HasChanged;
    public ParticleSystem[] PhaseParticles;

    [Header("More")]
    public GameObject[] ObjectsToActivateOnPhase01;
    public GameObject[] ObjectsToActivateOnPhase02;

    public bool RefillHpOnNextPhase = true;
    public string AnimatorTriggerName = "Go";
    public string StageAnimatorTriggerName = "Next";

    void Start()
    {
        PhaseIndex = 0;
        Hp = GetComponent<EnemyHealth>();
        Anim = GetComponent<Animator>();
        // One flag per threshold, so each threshold fires at most once.
        HasChanged = new bool[PhaseThresholds.Length];
    }

    void FixedUpdate ()
    {

        for (int i = 0; i < PhaseThresholds.Length; i++)
        {
            if(Hp.HP < PhaseThresholds[i] && !HasChanged[i])
            {
                HasChanged[i] = true;
                if (StageAnimator != null)
                {
                    StageAnimator.SetTrigger(StageAnimatorTriggerName);
                }

                    if (RefillHpOnNextPhase)
                    {
                        
                            // The refill happens inside the loop, so later thresholds in the same
                            // step see full HP. With thresholds 50 and 20 and HP dropping to 10,
                            // only the first fires when refilling, but both fire without it.
                            if (gameObject.GetComponent<EnemyHealth>() != null)
                            gameObject.GetComponent<EnemyHealth>().HP = gameObject.GetComponent<EnemyHealth>().MaxHealth;

                        if (RefillIHB != null)
                            EnemyAttacks.IHB_GlobalCall(RefillIHB);
                    }
                
               
                
                if (i < PhaseParticles.Length && PhaseParticles[i] != null)
                    PhaseParticles[i].Play();

                // PhaseParticles and PhaseSpeeds may be shorter than PhaseThresholds; the bounds
                // checks skip missing entries.
                if (i < PhaseSpeeds.Length)
                    Anim.speed = PhaseSpeeds[i];

                // These groups are set active again on every later phase change once their flag is
                // set.
                if (ObjectsToActivateOnPhase01 != null && HasChanged[0])
                    for (int ObjectIndex = 0; ObjectIndex < ObjectsToActivateOnPhase01.Length; ObjectIndex++)
                        ObjectsToActivateOnPhase01[ObjectIndex].SetActive(true);

                if (ObjectsToActivateOnPhase02 != null && HasChanged.Length > 1 && HasChanged[1])
                    for (int ObjectIndex = 0; ObjectIndex < ObjectsToActivateOnPhase02.Length; ObjectIndex++)
                        ObjectsToActivateOnPhase02[ObjectIndex].SetActive(true);

                PhaseIndex++;

                // The trigger name is the base name plus the threshold index, for example Go0 or
                // Go1.
                Anim.SetTrigger(AnimatorTriggerName + i);
                Debug.Log("Moved To Next Phase");
                
            }
        }
	}
}
