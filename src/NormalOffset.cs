/*
 * Scrolls the material's normal map offset over time at a per-axis speed.
 */
using UnityEngine;

public class NormalOffset : MonoBehaviour
{
    public Material mat;
    public Vector2 speed;
    void Update() {
        mat.SetTextureOffset("_BumpMap", new Vector2(Time.time * speed.x, Time.time * speed.y));
    }
}
