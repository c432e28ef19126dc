/*
 * Tints the loading-screen logo by tour type when a tour is active. Outside a tour, or for any
 * other tour type, the logo keeps its current color.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoagindScreenColor : MonoBehaviour
{
    public Color Normal;
    public Color FullMode;
    public Color BossMode;
    public Color StageMode;
    public Image Logo;
    // Start is called before the first frame update
    void Start()
    {
        if (Tour.InTour)
        {
            if (Tour.TourType == TourLevelType.FullTour)
            {
                Logo.color = FullMode;
            }
            else if (Tour.TourType == TourLevelType.BossOnly)
            {
                Logo.color = BossMode;
            }
            else if (Tour.TourType == TourLevelType.StageOnly)
            {
                Logo.color = StageMode;
            }
        }
    }
}
