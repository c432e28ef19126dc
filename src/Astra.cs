/*
 * Public hooks that set the shared AstraTransition flag and pass ParameterName to CracksScript's
 * SetTriggerString.
 */
using UnityEngine;

public class Astra : MonoBehaviour
{
    public PlayAnimatorState CracksScript;
    public string ParameterName = "Do";
    

    public void DoTheTransition()
    {
        AstraBossFightTransition.AstraTransition = true;
    }
    public void StartCracks()
    {
        CracksScript.SetTriggerString(ParameterName);
    }

}
