using Rewired;
using UnityEngine;

public class DeadZoneSet : MonoBehaviour
{
   Player Pewinp;
    AxisCalibrationData Axis;
    // Use this for initialization
    void Start()
    {
      
    }
}
