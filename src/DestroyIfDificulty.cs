/*
 * Checks once, on its first frame: removes its game object during a tour when DestroyIfTour is
 * set, or when the save slot's stored difficulty exceeds DificultyThreshold, then disables itself.
 */
using UnityEngine;

public class DestroyIfDificulty : MonoBehaviour
{
    public int DificultyThreshold = 2;
    public bool DestroyIfTour = true;
    // Update is called once per frame
    void Update()
    {
        if (DestroyIfTour && Tour.InTour)
        {
            Destroy(this.gameObject);
        }

        // A missing key reads as 0, so with no stored difficulty nothing above the threshold is
        // found.
        if (PlayerPrefs.GetInt("Dificulty" + SaveSlot.Slot) > DificultyThreshold)
        {
            Debug.Log("OBJ DESTROYED CAUSE FICICULTY");
            Destroy(this.gameObject);
            this.enabled = false;
        }
        else
        {
            this.enabled = false;
        }
    }
}
