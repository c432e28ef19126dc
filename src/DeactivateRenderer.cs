/*
 * On Start, disables every MeshRenderer in MeshRend, so the objects remain but are not drawn.
 */
using UnityEngine;

public class DeactivateRenderer : MonoBehaviour
{
    public MeshRenderer[] MeshRend;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < MeshRend.Length; i++)
        {
            MeshRend[i].enabled=false; 
        }
    }
}
