/*
 * Empty MonoBehaviour: attaching it adds a component that has no state or behavior.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour
{
 
}
