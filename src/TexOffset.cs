using UnityEngine;

public class TexOffset : MonoBehaviour
{
    public Material mat;
    public Vector2 speed;
    // Update is called once per frame
    void Update()
    {
        // The offset is computed from total scaled time, not accumulated. A speed of (0.1, 0) at
        // 20 s gives an offset of (2, 0), and a speed change jumps the offset.
        mat.SetTextureOffset("_MainTex", new Vector2(Time.time * speed.x, Time.time * speed.y));
    }
}
