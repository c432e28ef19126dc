/*
 * Flies an object around a loop of waypoints taken from WaypointsParent's children, in child
 * order. Each frame it points a detached helper transform at the current waypoint and lerps its
 * own rotation toward the helper's. It then moves forward at MoveSpeed and advances to the next
 * waypoint once close enough, wrapping to the first child after the last.
 */
using UnityEngine;

public class JetPlane : MonoBehaviour
{

  public Transform WaypointsParent;
  public int waypointPos = 0;

  public float MoveSpeed = 100f;
  public float RotationSpeed = 6f;

  public Transform ReferencePos;

  Vector3 pos;

  //Dist
  public float DistanceToNext = 1000f;

  void Start()
  {
    // Unparenting the helper makes its LookAt result a pure world rotation that no parent movement
    // can change.
    ReferencePos.transform.parent = null;

    ReferencePos.rotation = Quaternion.identity;
  }


  void Update()
  {


    if (waypointPos < WaypointsParent.childCount)
    {
      pos = WaypointsParent.GetChild(waypointPos).position;
      LookPlayer(pos);

      if (CheckDistance(pos))
        waypointPos++;

    }

    else
    {
      // The wrap takes a frame of its own, and on that frame the object moves forward without
      // steering.
      waypointPos = 0;
    }


    transform.Translate(Vector3.forward * (MoveSpeed * Time.deltaTime));

  }

  void LookPlayer(Vector3 pos)
  {


    ReferencePos.position = transform.position;
    ReferencePos.LookAt(pos);

    transform.rotation = Quaternion.Lerp(transform.rotation, ReferencePos.rotation, RotationSpeed * Time.deltaTime);

  }

  public bool CheckDistance(Vector3 pos)
  {
    // The distance is compared squared, so the default 1000 means within about 31.6 units.
    float dist = Vector3.SqrMagnitude(transform.position - pos);

    if (dist < DistanceToNext)
    {

      return true;


    }

    return false;
  }

}
