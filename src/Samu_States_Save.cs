/*
 * Save keeps progress, volume and mouse sensitivity in static fields shared game-wide. SaveData
 * copies GameProgress and SFXVolume into the first slots of two ten-slot arrays.
 */
using System.IO;
using UnityEngine;

public static class Saving
{
    public static void SaveFunc(Save save)
    {
        // FileMode.Create makes save.fark in persistentDataPath or truncates an existing one.
        using (FileStream stream = new FileStream(Application.persistentDataPath + "/save.fark", FileMode.Create))
        {
        }
    }
}

[System.Serializable]
public class Save
{
    public static int GameProgress;

    public static float MasterVolume;

    public static float SFXVolume;
    public static float MusicVolume;

    public static float SensitivityX = 5;

    public static float SensitivityY = 5;
}

public class SaveData
{
    public int[] i;
    public float[] f;

    public SaveData(Save save)
    {
        i = new int[10];
        i[0] = Save.GameProgress;

        f = new float[10];
        f[0] = Save.SFXVolume;
    }
}
