using UnityEngine;

/// <summary>
/// Marks the low-quality render set-up; QualitySets turns it on only at quality level 6.
/// </summary>
public class LowQualityTest : MonoBehaviour
{
}
