/*
 * Hides its own GameObject once it has been active longer than TimeToStop seconds. The timer
 * restarts at zero when hidden, and also on enable if ResetOnEnable is set.
 */
using UnityEngine;

public class DeactivateAfterAWhile : MonoBehaviour
{
    float count;
    public bool ResetOnEnable;
    public float TimeToStop=1f;

    private void OnEnable() {
        if(ResetOnEnable)
            count=0;
    }

    // Update is called once per frame
    void Update()
    {
        count+=Time.deltaTime;
        if(count>TimeToStop)
        {
            DeactivateEvent();
        }
    }

    public void DeactivateEvent()
    {
        gameObject.SetActive(false);
        count=0;
    }

    public void DestroyEventJustCauseItsConvenient()
    {
        Destroy(gameObject);
    }
}
