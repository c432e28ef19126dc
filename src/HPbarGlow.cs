using UnityEngine;

public class HpBarGlow : MonoBehaviour
{

    public Animator HpIcon;


    // Update is called once per frame
    void Update()
    {
        // The Animator needs a float parameter named "HP"; it is updated every frame so the glow
        // tracks each change.
        HpIcon.SetFloat("HP", PlayerHealthAndStats.PlayerHP);
    }
}
