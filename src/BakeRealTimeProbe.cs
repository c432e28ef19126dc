/*
 * Renders the attached reflection probe at start, and has every instance re-render during Update
 * in any frame where some instance started.
 */
using UnityEngine;

public class BakeRealTimeProbe : MonoBehaviour
{
	public static bool UpdateRealtimeProbes = false;

	private ReflectionProbe Probe;

	private void Start()
	{
		UpdateRealtimeProbes = true;
		Probe = GetComponent<ReflectionProbe>();
		Probe.RenderProbe();
	}

	void Update()
	{
		if (UpdateRealtimeProbes)
		{
			Probe.RenderProbe();
		}
	}

	void LateUpdate()
	{
		UpdateRealtimeProbes = false;
	}
}
