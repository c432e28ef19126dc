/*
 * Turns the cloth on from the fifth Update onward and off whenever this component is disabled.
 */
using UnityEngine;

public class ActivateClothAfterAWhile : MonoBehaviour
{ 
    private float frames;
    public Cloth cloth;
    void OnDisable()
    {
        cloth.enabled = false;
    }
    void Update()
    {
        frames++;
        if (frames > 4)
        {
            cloth.enabled = true;
        }
    }
}
