/*
 * Makes this Rigidbody trail a target each physics step. The target is the parent when isParent is
 * set, otherwise an empty object cloned in Awake at this pose under the same parent. FixedUpdate
 * pulls position and rotation toward the target, then adds downward Gravity and forward
 * SupportForce accelerations.
 */
using UnityEngine;

public class CustomJoint : MonoBehaviour
{
    public Animator Anim;
    Transform Target;
    public bool isParent;
    public float Gravity;
    public float SupportForce;
    Rigidbody rigid;
    Vector3 pPos;
    Vector3 tPos;

    float curv;

    // Use this for initialization
    void Awake()
    {
      rigid = GetComponent<Rigidbody>();
      if(isParent)
      {
          Target=transform.parent;
      }
      else
      {
          GameObject template=new GameObject();
          GameObject targetObject=Instantiate(template,transform.position,transform.rotation,transform.parent);
          Destroy(template);
          Target=targetObject.transform;
      }
    }

    private void FixedUpdate() {
        pPos = transform.position;
        tPos = Target.position;

        // Used as the Lerp factor, clamped to 0..1: a 0.25 gap moves a quarter of the way, and 1
        // or more snaps to the target.
        float distance = Vector3.Distance(pPos, tPos);

        //Curve
        transform.position=Vector3.Lerp(transform.position,Target.position,distance);
        transform.rotation=Quaternion.Lerp(transform.rotation,Target.rotation,distance);
        
        rigid.AddForce(Vector3.up * -Gravity, ForceMode.Acceleration);
        rigid.AddForce(transform.forward* SupportForce, ForceMode.Acceleration);
    }

    void SetPost()
    {
        transform.position = pPos;
        Target.position = tPos;
    }

}
