using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The homing holder (ActionManager.Action02): keeps the list of homing targets (objects with a
/// HomingTargetInfo) and TargetObject, the nearest of them within TargetRange of the player.
/// </summary>
public class HomingAttackControl : MonoBehaviour
{
	public static GameObject TargetObject;
	static readonly List<HomingTargetInfo> Targets = new List<HomingTargetInfo>();

	public float TargetRange = 20f;
	public bool HomingAvailable { get; set; }

	/// <summary>
	/// Refreshes the target list (TimeControl calls it once a second).
	/// </summary>
	public static void UpdateHomingTargets()
	{
		Targets.Clear();
		Targets.AddRange(FindObjectsOfType<HomingTargetInfo>());
	}

	/// <summary>
	/// Writes each target's distance to pos and picks the nearest one in range, or none.
	/// </summary>
	public void FindTarget(Vector3 pos)
	{
		GameObject best = null;
		float bestDistance = TargetRange;
		foreach (HomingTargetInfo t in Targets)
		{
			if (t == null || !t.gameObject.activeInHierarchy)
				continue;
			t.Distance = Vector3.Distance(pos, t.transform.position);
			if (t.Distance <= bestDistance)
			{
				best = t.gameObject;
				bestDistance = t.Distance;
			}
		}
		TargetObject = best;
	}
}
