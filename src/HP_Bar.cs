/*
 * Shows the player's health and energy from the static values on PlayerHealthAndStats as sliders
 * and an Animator float, easing each displayed value toward its current target. Awake sets the
 * starting values, the first LateUpdate sets each slider's maximum and seeds the eased positions,
 * and Update then moves and writes them every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HP_Bar : MonoBehaviour {

	public PlayerHealthAndStats Hp;
	Animator Anim;
    Slider FirstSlider;
    public Slider SecondSlider;
    public Slider ThirdSlider;

    public float LerpingSpeed;
    public float SecondLerpingSpeed;
    public float ThirdLerpingSpeed;
    float colorLerp;
    float barPos;
    float barPos2;
    float barPos3;

    bool first;

    void Awake()
    {
        FirstSlider = GetComponent<Slider>();
        Anim = GetComponent<Animator>();
        Anim.SetFloat("Ammount", PlayerHealthAndStats.PlayerHP / PlayerHealthAndStats.PlayerMaxHp);
        FirstSlider.value = PlayerHealthAndStats.PlayerHP;
        SecondSlider.value = PlayerHealthAndStats.PlayerHP;
        ThirdSlider.value = PlayerHealthAndStats.Energy;
        colorLerp = PlayerHealthAndStats.PlayerMaxHp;
    }

    void LateUpdate()
    {
        // Runs once, on the first LateUpdate, then the flag stays true.
        if (first==false)
        {
            FirstSlider.maxValue = PlayerHealthAndStats.PlayerMaxHp;
            SecondSlider.maxValue = PlayerHealthAndStats.PlayerMaxHp;
            // The energy bar's maximum is fixed at 100.
            ThirdSlider.maxValue = 100;
            barPos = PlayerHealthAndStats.PlayerHP;
            barPos2 = PlayerHealthAndStats.PlayerHP;
            barPos3 = PlayerHealthAndStats.Energy;
            first = true;
        }
    }

	void Update () {

        // Each frame closes a fraction of the remaining gap: speed 5 at 0.02s closes 10%, and
        // Mathf.Lerp clamps t, so t at or above 1 snaps to the target.
        colorLerp = Mathf.Lerp(colorLerp, PlayerHealthAndStats.PlayerHP / PlayerHealthAndStats.PlayerMaxHp, Time.deltaTime * LerpingSpeed);
        barPos = Mathf.Lerp(barPos, PlayerHealthAndStats.PlayerHP, Time.deltaTime * LerpingSpeed);
        // This bar eases at its own speed, so with different speeds the two health bars trail each
        // other.
        barPos2 = Mathf.Lerp(barPos2, PlayerHealthAndStats.PlayerHP, Time.deltaTime * SecondLerpingSpeed);
        barPos3 = Mathf.Lerp(barPos3, PlayerHealthAndStats.Energy, Time.deltaTime * ThirdLerpingSpeed);
		Anim.SetFloat ("Ammount", colorLerp);
        FirstSlider.value = barPos;
        SecondSlider.value = barPos2;
        ThirdSlider.value = barPos3;
    }
}
