/*
 * Jumps the Animator's layer 0 to another time: GoToTime uses normalized time in State, and the
 * skip methods move ahead in seconds from the current playback point. Start always replaces Anim
 * with the Animator on this object.
 */
using Rewired;
using UnityEngine;

public class SkipAnimation : MonoBehaviour
{
	public Animator Anim;
	public string State = string.Empty;
	public float SkipOffset;

	void Start()
	{
		this.Anim = this.GetComponent <Animator> ();
	}

	public void GoToTime (float time)
	{
		// An empty State falls back to hash 0.
		if (State == string.Empty) {
			this.Anim.Play (0, 0, time);
		} else {
			this.Anim.Play (State, 0, time);
		}
	}

	public void SkipAhead(float time)
	{
		AnimatorStateInfo animStateInfo = this.Anim.GetCurrentAnimatorStateInfo(0);
		AnimatorClipInfo[] animClipInfo = this.Anim.GetCurrentAnimatorClipInfo(0);
		// Converts normalized time to seconds: a 2 s clip at normalizedTime 0.5 and speed 1 gives
		// 1 s. This requires at least one clip on the current state.
		float currentTime = animClipInfo [0].clip.length * animStateInfo.normalizedTime / this.Anim.speed;

		// PlayInFixedTime takes seconds, so 1 s now, a time of 0.5 and a SkipOffset of 0.2 give a
		// target of 1.7 s in State.
		this.Anim.PlayInFixedTime (State, 0, +currentTime+time+SkipOffset);
	}

	public void SkipAheadCurrent(float time)
	{
		AnimatorStateInfo animStateInfo = this.Anim.GetCurrentAnimatorStateInfo(0);
		AnimatorClipInfo[] animClipInfo = this.Anim.GetCurrentAnimatorClipInfo(0);
		float currentTime = animClipInfo [0].clip.length * animStateInfo.normalizedTime / this.Anim.speed;

		// Targets the state playing now by its hash instead of the named State.
		this.Anim.PlayInFixedTime (animStateInfo.fullPathHash, 0, +currentTime+time+SkipOffset);
	}

	public void SkipAheadCurrentSpeedAlt(float time)
	{
		AnimatorStateInfo animStateInfo = this.Anim.GetCurrentAnimatorStateInfo(0);
		AnimatorClipInfo[] animClipInfo = this.Anim.GetCurrentAnimatorClipInfo(0);
		float currentTime = animClipInfo[0].clip.length * animStateInfo.normalizedTime / this.Anim.speed;

		// Divides by the state's own speed, so a 1.7 s target on a state at speed 2 becomes 0.85.
		this.Anim.PlayInFixedTime(animStateInfo.fullPathHash, 0, (currentTime + time + SkipOffset) / animStateInfo.speed);
	}
}
