/*
 * Holds a monitor's type and ring amount, and when destroyed spawns the explosion prefab at the
 * monitor's position.
 */
using UnityEngine;

public class MonitorData : MonoBehaviour
{
    public MonitorType Type;
    public int RingAmmount;
    public GameObject MonitorExplosion;

    public void DestroyMonitor()
    {
        Instantiate(MonitorExplosion,transform.position,Quaternion.identity);
        Destroy(gameObject);
    }
}
