/*
 * Makes this object follow the player each frame and can snap it onto the player at start. With XZ
 * set it tracks only the horizontal position and keeps its own height.
 */
using UnityEngine;

public class MoveToPlayer : MonoBehaviour
{
    public bool SnapAtStart = false;
    public bool XZ = true;
    public float Speed = 1;

    private void Start()
    {
        if(SnapAtStart)
        {
            if (XZ)
            {
                Vector3 v = new Vector3(PlayerBhysics.GetPlayerTranform().position.x, transform.position.y, PlayerBhysics.GetPlayerTranform().position.z);
                transform.position = v;
            }
            else
            {
                Vector3 v = PlayerBhysics.GetPlayerTranform().position;
                transform.position = v;

            }
        }
        
    }
    void Update()
    {
        
        if(XZ)
        {
            Vector3 v = new Vector3(PlayerBhysics.GetPlayerTranform().position.x, transform.position.y, PlayerBhysics.GetPlayerTranform().position.z);
            // Lerping by deltaTime times Speed closes a fraction of the remaining gap each frame,
            // so the motion eases in; at Speed 1 and 60 fps about 1/60 of the distance is covered
            // per frame.
            transform.position = Vector3.Lerp(transform.position, v, Time.deltaTime * Speed);
        }
        else
        {
            Vector3 v = PlayerBhysics.GetPlayerTranform().position;
            transform.position = Vector3.Lerp(transform.position, v, Time.deltaTime * Speed);

        }
	}
}
