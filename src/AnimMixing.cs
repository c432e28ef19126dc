/*
 * At Start, removes this object's transform path from the avatar mask Ava.
 */
using UnityEngine;

public class AnimMixing : MonoBehaviour
{
    public AvatarMask Ava;
    private void Start()
    {
        Ava.RemoveTransformPath(transform);
    }
}
