/*
 * Drives a set of hit colliders as a timed attack window. StartBox enables them, copies knockback
 * settings onto a HitBoxInfo on the same object if there is one, adds camera shake and resets the
 * timer. FixedUpdate then counts physics steps and disables everything once DisableAt is reached,
 * unless StopBox ends the window first. In flicker mode the colliders toggle on and off every
 * FlickerSpeed steps until the same timeout.
 */
using UnityEngine;

public class IntegradedHitBoxControl : MonoBehaviour
{

  public bool Flicker = false;

  /// <summary>
  /// This is counted in FixedUpdate steps, not seconds. With the default 3, the counter reads 1, 2,
  /// 3 and the box shuts off on the third step.
  /// </summary>
  public float DisableAt = 3f;

  public float Shake = 0.1f;

  public int FlickerSpeed = 3;
  private int c = 0;

  private float counter;
  public int KnockBackType;
  public float KnockBackPower;


  public Collider[] Colliders;
      
  void Start()
  {

    foreach (Collider col in Colliders)
    {

      col.enabled = false;

    }

  }


  public void StartBox()
  {

    foreach (Collider col in Colliders)
    {

      col.enabled = true;

    }

    if (GetComponent<HitBoxInfo>())
    {
      HitBoxInfo info = GetComponent<HitBoxInfo>();

      info.KnockBack = KnockBackType;
      info.KnockBackPower = KnockBackPower;
    }

    go = true;
    // Shake is added to the shared camera value, so starts that overlap stack their shake.
    HedgeCamera.Shakeforce += Shake;

    counter = 0;
  }


  bool go;
  public void StopBox()
  {

    foreach (Collider col in Colliders)
    {

      col.enabled = false;

    }

    go = false;

  }


  void FixedUpdate()
  {

    if (go)
    {
     
      if (!Flicker)
      {
        counter++;

        if (counter >= DisableAt)
        {

          go = false;
          foreach (Collider col in Colliders)
          {

            col.enabled = false;

          }

        }

      }

      else if (Flicker)
      {
        counter++;


        c++;

        if (c >= FlickerSpeed)
        {

          c = 0;

          // The first collider's state stands for the whole set, so flicker mode needs at least
          // one entry in Colliders.
          if (Colliders[0].enabled)
          {
            foreach (Collider col in Colliders)
            {

              {

                col.enabled = false;

              }
            }

          }


          else
          {

            foreach (Collider col in Colliders)
            {

              // Re-enabling sets the camera shake to Shake instead of adding to it as StartBox
              // does.
              HedgeCamera.Shakeforce = Shake;

              col.enabled = true;   

                

            }
          }


        }


        if (counter >= DisableAt)
        {

          go = false;

          foreach (Collider col in Colliders)
          {

            col.enabled = false;

          }

        }



      }

    }

  }

}
