/*
 * Public methods for animation or UI events: one spawns Obj unparented at this position,
 * optionally with a fixed world rotation, and the other destroys this object.
 */
using UnityEngine;

public class CreateObjectOnEvent : MonoBehaviour
{
    public GameObject Obj;
    public bool UserEulerRotation;
    public Vector3 EulerRotation;

    public void CreateObject()
    {
        GameObject created = Instantiate(Obj, transform.position, Quaternion.identity, null);

        if(UserEulerRotation)
        created.transform.rotation=Quaternion.Euler(EulerRotation);
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
