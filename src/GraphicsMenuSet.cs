/*
 * Declares an empty MonoBehaviour component that has no fields, state or behaviour.
 */
using UnityEngine;

#pragma warning disable 649 // Variable '...' is never assigned to, and will always have its default value null
public class GraphicsMenuSet : MonoBehaviour
{
}
