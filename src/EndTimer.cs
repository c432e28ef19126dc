/*
 * Fills a text element at start with the total play time, this save slot's play time and its
 * in-stage time, each read from PlayerPrefs (0 if missing) and formatted by
 * StatsMenu.GetTimeHours.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndTimer : MonoBehaviour
{
    public Text maintext;
    // Start is called before the first frame update
    void Start()
    {
        string txt = "TOTAL PLAY TIME: " + StatsMenu.GetTimeHours(PlayerPrefs.GetFloat("TotalGameTime")) + "\n";
        txt += "PLAY TIME IN THIS SAVE: " + StatsMenu.GetTimeHours(PlayerPrefs.GetFloat("LocalGameTime" + SaveSlot.Slot)) + "\n\n";
        txt += "STAGE TIME IN THIS SAVE: " + StatsMenu.GetTimeHours(PlayerPrefs.GetFloat("InStageTime" + SaveSlot.Slot));
        maintext.text = txt;
    }
}
