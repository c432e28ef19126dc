/*
 * Inspector-serializable pair of a joint Transform and a float effect value.
 */
using UnityEngine;

[System.Serializable]
public class NonAffectedJoints
{
    public Transform joint;
    public float effect;
}
