/*
 * Holds one public float, Distance, exposed in the Inspector.
 */
using UnityEngine;

public class HomingTargetInfo : MonoBehaviour
{
    public float Distance;
    
}
