/*
 * Hides every renderer in Meshes on Start, then disables itself; DeactivateMeshRenderers(true) can
 * show them again.
 */
using UnityEngine;

public class DeactivateMeshColliderOnStart : MonoBehaviour
{
    public MeshRenderer[] Meshes;
    // Use this for initialization
    void Start()
    {
        DeactivateMeshRenderers(false);
        enabled=false;
    }

    public void DeactivateMeshRenderers(bool show)
    {
        for (int i = 0; i < Meshes.Length; i++)
        {
            Meshes[i].enabled=show;
        }
    }
}
