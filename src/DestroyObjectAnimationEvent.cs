/*
 * Event targets that destroy every entry in Objects, one entry by index, or this GameObject
 * itself.
 */
using UnityEngine;

public class DestroyObjectAnimationEvent : MonoBehaviour
{
    public GameObject[] Objects;
   public void DestroyObjects()
   {
       for (int i = 0; i < Objects.Length; i++)
       {
           Destroy(Objects[i]);
       }
   }

   /// <summary>
   /// The index must lie within Objects.
   /// </summary>
   public void DestroyObject(int index)
   {
           Destroy(Objects[index]);
   }
   public void DestroySelf()
   {
           Destroy(gameObject);
   }
}
