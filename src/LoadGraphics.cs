/*
 * Writes a default set of graphics-setting tiers for the current save slot, but only when that
 * slot has no QualityLevelTier key yet.
 */
using UnityEngine;

public class LoadGraphics : MonoBehaviour
{
    void Start()
    {
        // The presence of this one key is taken to mean that all tiers exist, so the other keys
        // are not checked one by one.
        if (!PlayerPrefs.HasKey("QualityLevelTier" + SaveSlot.Slot))
        {
            LoadInitial();
        }
    }
    public void LoadInitial()
    {
        // Fullscreen is stored as 0 and windowed as 1, based on the current screen state.
        int fullscreenval = 0;
        if (Screen.fullScreen)
        {
            fullscreenval = 0;
        }
        else
        {
            fullscreenval = 1;
        }

        //Graphics
        PlayerPrefs.SetInt("QualityLevelTier" + SaveSlot.Slot, 2);
        PlayerPrefs.SetInt("FullScreenTier" + SaveSlot.Slot, fullscreenval);        
        PlayerPrefs.SetInt("ResolutionTier" + SaveSlot.Slot, 7);
        PlayerPrefs.SetInt("TexResTier" + SaveSlot.Slot, 3);

        PlayerPrefs.SetInt("AnisoTier" + SaveSlot.Slot, 1);

        PlayerPrefs.SetInt("ShadowQTier" + SaveSlot.Slot, 2);

        PlayerPrefs.SetInt("ShadowResTier" + SaveSlot.Slot, 2);


        PlayerPrefs.SetInt("SyncTier" + SaveSlot.Slot, 0);

        PlayerPrefs.SetInt("DrawTier" + SaveSlot.Slot, 0);

        PlayerPrefs.SetInt("AATier" + SaveSlot.Slot, 3);

        PlayerPrefs.SetInt("AOTier" + SaveSlot.Slot, 2);

        PlayerPrefs.SetInt("SSTier" + SaveSlot.Slot, 0);
        Debug.Log("SAVED QUALITY");
    }
}
