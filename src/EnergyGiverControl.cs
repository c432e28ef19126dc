/*
 * Counts physics steps and, on the first step past DestroyTime (the 61st by default), awards stage
 * score, a multiplier and player energy, then destroys itself.
 */
using UnityEngine;

public class EnergyGiverControl : MonoBehaviour {

    public float EnergyToAdd = 60;
    public int Duration = 10;

    int counter;

    public int DestroyTime = 60;

    public float Score = 200;
    public float Multiplier = 0.25f;

    private void FixedUpdate()
    {
        counter++;

        if(counter > DestroyTime)
        {
            ScoreManager.AddStageScore(Score, "Energy Bubble!");
            ScoreManager.AddMultiplier(Multiplier);
            PlayerHealthAndStats.AddEnergy(EnergyToAdd);
            Destroy(gameObject);
        }
    }


}
