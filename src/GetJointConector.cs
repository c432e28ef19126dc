/*
 * Connects the chosen kind of joint on this object to the parent's Rigidbody at Start. It then
 * wakes its own Rigidbody every frame so the body never stays asleep.
 */
using UnityEngine;

public class GetJointConector : MonoBehaviour {

    private ConfigurableJoint joint;
    private Rigidbody rigid;
	public JointType Type;

	// Use this for initialization
	void Start () 
	{
        rigid = GetComponent<Rigidbody>();

        if (Type == JointType.spring) 
		{
			// If the parent has no Rigidbody, connectedBody becomes null, which anchors the joint
			// to the world.
			GetComponent<SpringJoint> ().connectedBody = this.transform.parent.GetComponent<Rigidbody> ();
		}

		if (Type == JointType.hinge) 
		{
			GetComponent<HingeJoint> ().connectedBody = this.transform.parent.GetComponent<Rigidbody> ();
		}

		if (Type == JointType.config) 
		{
			joint = GetComponent<ConfigurableJoint> ();
			GetComponent<ConfigurableJoint> ().connectedBody = this.transform.parent.GetComponent<Rigidbody> ();

		}

		if (Type == JointType.character) 
		{
			GetComponent<CharacterJoint> ().connectedBody = this.transform.parent.GetComponent<Rigidbody> ();
		}

		if (Type == JointType.regularJoint) 
		{
			// The base Joint type matches whichever joint component GetComponent finds first.
			GetComponent<Joint> ().connectedBody = this.transform.parent.GetComponent<Rigidbody> ();
		}

	}

    void Update()
    {
        rigid.WakeUp();
    }

    public enum JointType
	{
		spring,
		hinge,
		config,
		character,
		regularJoint
	}
}
