/*
 * Public methods that set static end flags on CutsceneBossFightControl or BossFightBehaviour, or
 * fire a named trigger on this object's Animator.
 */
using UnityEngine;

public class EndCutsceneEvent : MonoBehaviour {

	public void EndCutscene ()
    {
        CutsceneBossFightControl.EndCutscene = true;
        
    }
    public void SetTrigger(string trigger)
    {
        GetComponent<Animator>().SetTrigger(trigger);
    }

    public void EndBossFightForRealAlt()
    {
        BossFightBehaviour.EndStage = true;
    }
}
