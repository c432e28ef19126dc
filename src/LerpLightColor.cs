/*
 * Starts the light at ColorToLerp and keeps easing it toward that color. ResetColor's jump back to
 * the starting color therefore shows only briefly before fading again.
 */
using UnityEngine;

public class LerpLightColor : MonoBehaviour
{
    private Color IniColor;
    public Color ColorToLerp;

    public Light Source;

    public float LerpSpeed = 10f;

  void Start()
  {
    IniColor = Source.color;
    Source.color = ColorToLerp;
  }

  // Update is called once per frame
  void Update()
  {

    Source.color = Color.Lerp(Source.color, ColorToLerp, Time.deltaTime * LerpSpeed);

  }

  public void ResetColor()
  {

    Source.color = IniColor;

  }

}
