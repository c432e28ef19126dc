using UnityEngine;

public class ActivateColliderAfterAWhile : MonoBehaviour
{
    private float timer;
  
    public Collider[] Col;
    public bool Activate = true;
    public float When = 0.3f;
    void Update()
    {
        // Scaled time, so pausing through timeScale also holds the colliders off.
        timer += Time.deltaTime;
        if (timer >= When)
        {
            for (int a = 0; a < Col.Length; a++)
            {
                Col[a].enabled = Activate;
            }
            // Turns itself off after one pass, so colliders are switched only once.
            enabled = false;
        }
    }
}
