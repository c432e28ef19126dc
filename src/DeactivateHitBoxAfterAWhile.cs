using UnityEngine;

/// <summary>
/// Turns this object's collider off after it stays enabled past TimeOut. The timer resets while the
/// collider is off, so each re-enable gets the full time.
/// </summary>
public class DeactivateHitBoxAfterAWhile : MonoBehaviour
{
    Collider col;

    float time;
    public float TimeOut =1f;
    // Use this for initialization
    void Start()
    {
        col = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        if(col.enabled)
        {
            time+=Time.deltaTime;
            if(time>TimeOut)
            col.enabled=false;
        }
        else
        time=0;

    }
}
