/*
 * Makes the skinned meshes flash by setting _FlatColorAmmount on all their materials. Shine(true)
 * starts a ShineTime countdown that Update runs and ends with Shine(false).
 */
using UnityEngine;

public class FlatColorShine : MonoBehaviour {

    public SkinnedMeshRenderer[] Meshes;

    public float ShineTime = 0.1f;
    public float ShineAmmount = 1;

    float timeLeft = 0;

	// Use this for initialization
	private void Start () {
        enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        
        timeLeft -= Time.deltaTime;

        if(timeLeft < 0.001)
        {
            Shine(false);
        }
	}

    public void Shine(bool shine)
    {
        SetMeshes(shine);
        timeLeft = ShineTime;
        enabled = shine;
    }

    void SetMeshes(bool set)
    {
        float ammount = 0;
        if(set)
        {
            ammount = ShineAmmount;
        }

        for(int i = 0;i<Meshes.Length;i++)
        {
            // Reading materials gives each renderer its own material copies, so other objects
            // sharing the material do not flash.
            for(int j = 0; j< Meshes[i].materials.Length;j++)
            {
                Meshes[i].materials[j].SetFloat("_FlatColorAmmount", ammount);
            }
        }
    }
}
