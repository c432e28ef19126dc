/*
 * Each LateUpdate, detaches this object from any parent and snaps its position and rotation, plus
 * scale when copyScale is set, to Target; a Rigidbody found in Start is also moved there with
 * MovePosition and MoveRotation.
 */
using UnityEngine;

public class CopyTransform : MonoBehaviour
{
    public Transform Target;
    Rigidbody rigid;
    public bool copyScale;
    // Use this for initialization
    void Start()
    {
        if (GetComponent<Rigidbody>())
        {
            rigid = GetComponent<Rigidbody>();
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.parent = null;
        transform.position = Target.position;
        transform.rotation = Target.rotation;

        if (rigid)
        {
            rigid.MovePosition(Target.position);
            rigid.MoveRotation(Target.rotation);
        }

        if (copyScale)
        {
            transform.localScale = Target.localScale;
        }
    }
}
