/*
 * Orbit-style follow camera that aims at a point between player and enemy and eases toward a
 * target position and rotation every LateUpdate. How far that point leans toward the enemy and how
 * far back the camera sits both come from curves keyed on the player-enemy distance. CameraX sets
 * the angle around the target and CameraY the height, clamped to CameraYClamp. Position is written
 * to Cam while rotation goes on this object's own transform.
 */
using UnityEngine;

public class CameraTest : MonoBehaviour {
	
	public Transform Cam;

	public Transform Player;

	public Transform Enemy;

	public float CameraDistance = 5;

	public Vector2 CameraYClamp = new Vector2(-0.1f, 0.6f);

	public float CameraX;
	public float CameraY;

	public float FollowSpeed = 5;
	public float RotationSpeed = 5;

	public AnimationCurve PlayerOrEnemyCurve;

	public AnimationCurve CamDistOnEnemyDistance;

	float distToEnemy;

	Vector3 pos;
	Vector3 rot;

	Quaternion targetRotation;

	void Start () {
		pos = transform.position;
	}
	
	void LateUpdate () {
		distToEnemy = Vector3.Distance(Player.position, Enemy.position);

		Vector3 enemyAndPlayerVectorTarget = Vector3.Lerp(Player.position, Enemy.position, PlayerOrEnemyCurve.Evaluate(distToEnemy));
		
		Vector3 lookAt = (enemyAndPlayerVectorTarget - transform.position).normalized;
		
		Vector3 fwd = new Vector3(0,0,1);
		Vector3 back = new Vector3(0,0,-1);

		CameraY = Mathf.Clamp(CameraY, CameraYClamp.x, CameraYClamp.y);
		Vector3 upper = new Vector3(0, CameraY, 0);
		
		// CameraX 0 gives the +Z direction and 1 gives -Z; being unclamped, other values
		// extrapolate past them.
		Vector3 result = Vector3.SlerpUnclamped(fwd, back, CameraX) + upper;

		Vector3 dest = enemyAndPlayerVectorTarget + (result * CameraDistance
			* CamDistOnEnemyDistance.Evaluate(distToEnemy));

		// Each frame covers deltaTime*FollowSpeed of the remaining gap, e.g. 0.016*5 = 8%, so the
		// easing speed depends on frame rate.
		pos = Vector3.Lerp(pos, dest, Time.deltaTime * FollowSpeed);
		
		Cam.position = pos;

		targetRotation = Quaternion.LookRotation(lookAt, Vector3.up) ;

		transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * RotationSpeed);
	}
}
