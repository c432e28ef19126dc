/*
 * Homing ball that starts chasing once the player is within Distance: it detaches from its parent,
 * plays its sound and keeps chasing after the player leaves that range. It turns toward the player
 * by lerp and moves along its forward axis. It is destroyed after Duration seconds of chasing, or
 * with a particle after touching the player. IsMovingPlatform stops the chase until the player
 * touches the ball.
 */
using UnityEngine;

public class GhostBallControl : MonoBehaviour 
{

	float count;
	bool move;
	AudioSource Source;

	public bool IsMovingPlatform;

	public float Distance = 300;
	public float RotationSpeed = 1;
	public float MoveSpeed = 1;
	public float Duration = 10;
	public GameObject DestroyParticle;

	void Start () 
	{
		Source = GetComponent<AudioSource> ();
	}

	void Update () 
	{
		if (!IsMovingPlatform) 
		{
			if (Vector3.Distance (this.transform.position, PlayerBhysics.PlayerTransform.position) < Distance) 
			{
				Follow ();
			} else if (move) 
			{
				Follow ();
			}
		}
	}

	void Follow()
	{

		if (!move) 
		{
			this.transform.parent = null;
			move = true;
			Source.Play ();
        }

		count = count + Time.deltaTime;

		Quaternion rotation = this.transform.rotation;

        rotation = Quaternion.LookRotation(PlayerBhysics.PlayerTransform.position - this.transform.position, Vector3.up);

		this.transform.rotation = Quaternion.Lerp(this.transform.rotation, rotation, Time.deltaTime*RotationSpeed);

		this.transform.position = this.transform.position + (this.transform.forward * MoveSpeed * Time.deltaTime);

		if (count > Duration) 
		{
			Destroy (this.gameObject);
		}

		// The contact callbacks raise colcount, and the ball reacts here on its next Follow call.
		if (colcount >= 1) 
		{
			GameObject destroy = Instantiate(DestroyParticle, this.transform.position, Quaternion.identity);
			Destroy (this.gameObject);
        }

	}

	void OnDestroy()
	{

    }

	int colcount;

	void OnCollisionStay(Collision col)
	{
		if (col.gameObject.tag == "Player") 
		{
			colcount++;
			IsMovingPlatform = false;
        }
	}

	void OnTriggerStay(Collider col)
	{
		if (col.gameObject.tag == "Player") 
		{
			colcount++;
			IsMovingPlatform = false;
		}
	}
}
