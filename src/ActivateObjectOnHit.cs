/*
 * Sets a list of objects active or inactive when the player enters this trigger or collides with
 * it, and can switch them off at Start first.
 */
using UnityEngine;

public class ActivateObjectOnHit : MonoBehaviour
{
    public GameObject[] Objects;
    public bool DeactivateOnStart;
    public bool Activate = true;
    void Start()
    {
        if (DeactivateOnStart)
        {
            ActivateObjects(Objects, false);
        }
    }
    void ActivateObjects(GameObject[] targets, bool state)
    {
        // Does nothing if Objects is null or empty; otherwise applies state to every entry of
        // targets.
        if (Objects != null)
        {
            if (Objects.Length != 0)
            {
                for (int a = 0; a < targets.Length; a++)
                {
                    targets[a].SetActive(state);
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            ActivateObjects(Objects, Activate);
            enabled = false;
        }
    }
    void OnCollisionEnter(Collision col)
    {
        // Same handling as the trigger path, for solid collisions.
        if (col.gameObject.tag == "Player")
        {
            ActivateObjects(Objects, Activate);
            enabled = false;
        }
    }
}
