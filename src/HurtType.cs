/*
 * Plain data: an integer hurt type and a damage amount, defaulting to 10.
 */
using UnityEngine;

public class HurtType : MonoBehaviour
{
  public int Type;
  public float Damage = 10f;
}
