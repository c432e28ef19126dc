/*
 * Exposes two public methods that deactivate or activate this component's own GameObject.
 */
using UnityEngine;

public class DisableOnEvent : MonoBehaviour {

    public void DeactiveteObject()
    {
        gameObject.SetActive(false);
    }
    public void ActivateObject()
    {
        gameObject.SetActive(true);
    }
}
