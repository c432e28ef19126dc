using UnityEngine;

public class CreateObjectOnEvent : MonoBehaviour
{
    public GameObject Obj;
    public bool UserEulerRotation;
    public Vector3 EulerRotation;

    /// <summary>
    /// Spawns Obj unparented at this position. Rotation is identity unless UserEulerRotation
    /// applies EulerRotation in world space.
    /// </summary>
    public void CreateObject()
    {
        GameObject x = Instantiate(Obj, transform.position, Quaternion.identity, null);

        if(UserEulerRotation)
        x.transform.rotation=Quaternion.Euler(EulerRotation);
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
