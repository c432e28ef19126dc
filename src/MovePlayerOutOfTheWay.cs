/*
 * Pushes the player every physics step while the player touches this object's collider or trigger.
 * It offsets the player's position along one of this object's local axes by Speed, and with
 * OnlyIfHurt set it does so only when the player's ActionManager reports action value 4.
 */
using UnityEngine;

public class MovePlayerOutOfTheWay : MonoBehaviour
{
    public Direction Dir;
    public float Speed = 1;
    public bool OnlyIfHurt = true;

	public void OnCollisionStay(Collision col)
    {

        if(col.gameObject.tag == "Player" && CheckAction(PlayerBhysics.GetPlayerTranform(), 4))
        {
            Transform t = PlayerBhysics.GetPlayerTranform();
            Do(t);
        }
    }

    public void OnTriggerStay(Collider col)
    {
        
        if (col.tag == "Player" && CheckAction(PlayerBhysics.GetPlayerTranform(), 4))
        {
            Transform t = PlayerBhysics.GetPlayerTranform();
            Do(t);
        }
    }

    /// <summary>
    /// When OnlyIfHurt is false any action passes; otherwise the transform must carry an
    /// ActionManager whose Action equals the given value.
    /// </summary>
    public bool CheckAction(Transform t, int action)
    {
        if(OnlyIfHurt)
        {
            ActionManager a = t.gameObject.GetComponent<ActionManager>();
            if(a.Action == action)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// A Dir other than x, y or z leaves the position unchanged.
    /// </summary>
    void Do(Transform t)
    {
        if(Dir == Direction.x)
        {
            t.position += transform.right * Speed;
        }else if(Dir == Direction.y)
        {
            t.position += transform.up * Speed;
        }
        else if (Dir == Direction.z)
        {
            t.position += transform.forward * Speed;
        }
    }
}
