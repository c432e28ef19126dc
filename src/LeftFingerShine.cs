/*
 * Fades a shared static color toward black each frame and shows it on this object's Light, so
 * setting LeftFingerColor elsewhere makes it flash.
 */
using UnityEngine;

public class LeftFingerShine : MonoBehaviour
{
  public static Color LeftFingerColor;


  Light ligh;

  void Start()
  {
    ligh = GetComponent<Light>();
  }

  
  void Update()
  {
    
    LeftFingerColor = Color.Lerp(LeftFingerColor, Color.black, Time.deltaTime * 2);

    ligh.color = LeftFingerColor;
    
  }
}
