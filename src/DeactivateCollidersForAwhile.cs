/*
 * Turns Box off and re-enables it once count passes timeToRestore, then disables itself.
 * DisableCollidersTime starts count at -time, so the wait is time plus timeToRestore: 2 gives 6.5
 * s.
 */
using UnityEngine;

public class DeactivateCollidersForAwhile : MonoBehaviour
{
    float count;
    public BoxCollider Box;
    public float timeToRestore = 4.5f;
    // Update is called once per frame
    void Update()
    {
        count+=Time.deltaTime;
        if(count>timeToRestore)
        {
            Box.enabled=true;
            enabled=false;
        }
    }

    public void DisableColliders()
    {
        enabled=true;
        Box.enabled=false;
        count=0;
    }

    public void DisableCollidersTime(float time)
    {
        enabled=true;
        Box.enabled=false;
        count=-time;
    }
}
