/*
 * Turns the referenced PlayerBinput off while this component is enabled, and on disable turns it
 * back on only if it had been on before.
 */
using UnityEngine;

public class DisableMainInput : MonoBehaviour
{
    public PlayerBinput Inp;

    bool WasAlreadyFalse;

    void OnEnable()
    {
        if (Inp.enabled == true)
            Inp.enabled = false;
        else
            WasAlreadyFalse = true;
    }


    void OnDisable()
    {
        if (WasAlreadyFalse == false)
        {
            Inp.enabled = true;
        }
        WasAlreadyFalse = false;
    }
}
