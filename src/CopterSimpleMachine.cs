/*
 * Drives a flying enemy through a loop of rising, moving near the player and firing. Update runs
 * the current state's step and turns the model toward the player. It zeroes the rigidbody velocity
 * so that only the position lerps move it, and destroys the object once the player is beyond
 * DestroyDistance. All states share the timer c, which SwitchStates resets.
 */
using UnityEngine;

public class CopterSimpleMachine : MonoBehaviour {

	private Rigidbody Rigid;
	public Animator Anim;


	public Vector3 FaceDirection;

	/// <summary>
	/// 0 rises, 1 approaches, 2 fires and 3 idles.
	/// </summary>
	private int State = 0;
	private float c;

	/// <summary>
	/// Counts completed fire cycles; the return to state 0 happens only while this is 2 or less.
	/// </summary>
	private int Times;
	private Vector3 posRec;

	[Header("Objects")]
	public GameObject Blast;
	public Transform BlastPos;
	public float FaceDistance = 5;
	public float DestroyDistance = 500;
	// Use this for initialization
	void Start () {

		Rigid = GetComponent<Rigidbody> ();
	}
	
	// Update is called once per frame
	void Update () {
	
		switch (State) {

		case 0:
			Action00_GoUp ();
			break;

		case 1:
			Action01_Goto ();
			break;

		// FIRE!!
		case 2:
			Action02_Fire ();
			break;

		// Last Phase, just idle now.
		case 3:
			break;
		default:
			break;
		}




		LookPlayer (5);
		Rigid.velocity = Vector3.zero;

		if (Vector3.Distance (transform.position, PlayerBhysics.GetPlayerTranform().position) > DestroyDistance) {
			Destroy (gameObject);
		}
	}

	void SwitchStates(int state)
	{
		State = state;
		c = 0;

		// The fire state starts at -1; Action02_Fire adds the frame time twice per frame, so the
		// shot comes about half a second in.
		if (state == 2) {
			c = -1;
		}
	}

	public void LookPlayer(float speed)
	{
		Vector3 dir = PlayerBhysics.PlayerTransform.position - transform.position;
		dir.y = 0;

		Quaternion qDir = Quaternion.LookRotation (dir, transform.up);

		Anim.transform.rotation = Quaternion.Lerp (Anim.transform.rotation, qDir, Time.deltaTime * speed);
	}

	void Action00_GoUp()
	{
		// c is 0 on entry, so this runs once: it triggers FLYUP and sets the target 100 units
		// above the current position.
		if (c < 1) 
		{
			Anim.SetTrigger ("FLYUP");
			c = 1;
			posRec = transform.position;
			posRec.y += 100;
		}
		 

		c += Time.deltaTime;

		// Movement starts 0.35 s after the trigger, when c passes 1.35, and the state ends when c
		// passes 3, about 2 s in.
		if (c > 1.35f) {
			transform.position = Vector3.Lerp (transform.position, posRec, Time.deltaTime * 3f);

		}
		if (c > 3)
		{
			Anim.SetTrigger ("IDLE");
			SwitchStates (1);
		}


	}


	void Action01_Goto() 
	{
		c += Time.deltaTime;

		// On entry c is just above 0, so the first frame records a target FaceDistance along
		// FaceDirection from the player; FaceDirection (0,0,1) with distance 5 puts it 5 units
		// along z. The copter then lerps there until c passes 2.5, about 1.5 s later.
		if (c < 1)
		{
			Anim.SetTrigger ("IDLE");
			c = 1;
			posRec = PlayerBhysics.GetPlayerTranform ().position + FaceDirection * FaceDistance;

		} else 
		{
			transform.position = Vector3.Lerp (transform.position, posRec, Time.deltaTime * 5);
		}


		if (c> 2.5f)
		{
			Anim.SetTrigger ("PREP");
			SwitchStates (2);
		}
	}

	void Action02_Fire()
	{
		c += Time.deltaTime;

		if (c  > 0 && c< 1)
		{
			FireBlast ();
			Anim.SetTrigger ("FIRE");
			c = 1;
		}

		c += Time.deltaTime;
		// After the third cycle Times reaches 3, so the copter stays in state 2; c is already past
		// 1 there, so no further shot is fired.
		if (c> 2.5f && Times <= 2)
		{
			Anim.SetTrigger ("IDLE");
			Times ++;
			SwitchStates (0);
		}
	}

	public void FireBlast()
	{
		// Do effect
		Vector3 dir = PlayerBhysics.PlayerTransform.position - transform.position;
		// The blast is aimed in the horizontal plane toward the player and spawned at BlastPos
		// with no parent.
		dir.y = 0;

		Quaternion qDir = Quaternion.LookRotation (dir, transform.up);

		GameObject fx = Instantiate (Blast, BlastPos.position, qDir, null);
	}



	void ApplyHit(HitBoxInfo h)
	{
		// Any hitbox whose ID is not -1 sets HP straight to -10.
		if (h.ID != -1)
		{
			GetComponent<EnemyHealth> ().HP = -10;
		}
	}

	void OnCollisionEnter(Collision col)
	{
		// Touching something while approaching skips straight to firing.
		if (State == 1) {
			SwitchStates (2);
		}
	}


	public void OnTriggerEnter(Collider col)
	{
		// Looks for HitBoxInfo on the collider, then on up to three ancestors, then on its direct
		// children; the first match applies.
		if (col.tag == "HitBox") {
			if (col.transform.GetComponent<HitBoxInfo> ()) {
				ApplyHit (col.transform.GetComponent<HitBoxInfo> ());
			}
			else if (col.transform.parent && col.transform.parent.GetComponent<HitBoxInfo> ()) {
				ApplyHit (col.transform.parent.GetComponent<HitBoxInfo> ());
			} 
			else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponent<HitBoxInfo> ()) {
				ApplyHit (col.transform.parent.parent.GetComponent<HitBoxInfo> ());
			}
			else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponent<HitBoxInfo> ()) {
				ApplyHit (col.transform.parent.parent.parent.GetComponent<HitBoxInfo> ());
			}
			else if (!col.transform.GetComponent<HitBoxInfo> ()) 
			{

				for (int i = 0; i < col.transform.childCount; i++) 
				{
					if (col.transform.GetChild (i).GetComponent<HitBoxInfo> ()) 
					{
						ApplyHit (col.transform.GetChild (i).GetComponent<HitBoxInfo> ());
					}
				}

			}
		}
	}



}
