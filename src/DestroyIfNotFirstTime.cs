/*
 * Deactivates its game object at start whenever StageScore.TimeAttackMode is set.
 */
using UnityEngine;

public class DestroyIfNotFirstTime : MonoBehaviour
{
    void Start()
    {
        if (StageScore.TimeAttackMode)
        {
            Debug.Log("OBJ DESTROYED CAUSE FIRST TIME");
            this.gameObject.SetActive(false);
        }
    }
}
