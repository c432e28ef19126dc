/*
 * Loads the difficulty stored for the current save slot, turns the number 0 to 5 into a level, and
 * copies that level's four tuned values into static multipliers that other code reads. Start
 * registers the instance and must run before the statics hold anything but their defaults. Set can
 * be called again after Level changes to apply the new values. GetDificultyName gives the display
 * label for the same numbers.
 */
using UnityEngine;

public class Dificulty : MonoBehaviour
{
    /// <summary>
    /// Holds Normal until Start maps the stored number; a number outside 0 to 5 leaves the previous
    /// value in place.
    /// </summary>
    public static DificultyLevel Level = DificultyLevel.Normal;
    /// <summary>
    /// The multipliers start at 1 and change only when Set runs, so anything that reads them before
    /// Start sees neutral values.
    /// </summary>
    public static float DamageMultiplier = 1f;
    public static float AttackMultiplier = 1f;
    public static float EnergyLossMultiplier = 1f;
    public static float EnergyGainMultiplier = 1f;
    /// <summary>
    /// The last Dificulty whose Start ran; null until then, which is what GetDificultyScript
    /// returns before that.
    /// </summary>
    static Dificulty instance;
    /// <summary>
    /// Each level has four inspector values that Set copies into the statics; for example Casual
    /// sets DamageMultiplier to 0.1 and EnergyLossMultiplier to 0.2.
    /// </summary>
    public float Casual_DM = 0.1f;
    public float Casual_AM = 1f;
    public float Casual_ELM = 0.2f;
    public float Casual_EGM = 1f;

    public float Easy_DM = 0.3f;
    public float Easy_AM = 1f;
    public float Easy_ELM = 0.8f;
    public float Easy_EGM = 1f;

    public float Normal_DM = 1f;
    public float Normal_AM = 1f;
    public float Normal_ELM = 1f;
    public float Normal_EGM = 1f;

    public float Hard_DM = 1.35f;
    public float Hard_AM = 1f;
    public float Hard_ELM = 1.1f;
    public float Hard_EGM = 1f;

    public float Harder_DM = 2f;
    public float Harder_AM = 1.1f;
    public float Harder_ELM = 1.5f;
    public float Harder_EGM = 1f;

    public float Challange_DM = 5f;
    public float Challange_AM = 1.3f;
    public float Challange_ELM = 2.5f;
    public float Challange_EGM = 1.1f;

    public bool debug = true;
    public static Dificulty GetDificultyScript()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
        // The 2 is overwritten below; a new slot gets the key seeded with 2 (Normal), so later
        // reads of it, such as DestroyIfDificulty's, find Normal.
        int storedLevel = 2;
        if (!PlayerPrefs.HasKey("Dificulty" + SaveSlot.Slot))
        {
            PlayerPrefs.SetInt("Dificulty" + SaveSlot.Slot, 2);
        }
        storedLevel = PlayerPrefs.GetInt("Dificulty" + SaveSlot.Slot);
        // The numbers follow the same order as GetDificultyName; any other value matches no case
        // and Level stays as it was.
        switch (storedLevel)
        {
            case 0:
                {
                    Level = DificultyLevel.Casual;
                    break;
                }
            case 1:
                {
                    Level = DificultyLevel.Easy;
                    break;
                }
            case 2:
                {
                    Level = DificultyLevel.Normal;
                    break;
                }
            case 3:
                {
                    Level = DificultyLevel.Hard;
                    break;
                }
            case 4:
                {
                    Level = DificultyLevel.Harder;
                    break;
                }
            case 5:
                {
                    Level = DificultyLevel.Challange;
                    break;
                }
        }
        // Set has to come after the switch because it reads Level to choose which values to copy.
        Set();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// If Level matches none of the six branches, all four statics keep their earlier values.
    /// </summary>
    public void Set()
    {
        if (Level == DificultyLevel.Casual)
        {
            Dificulty.DamageMultiplier = Casual_DM;
            Dificulty.AttackMultiplier = Casual_AM;
            Dificulty.EnergyLossMultiplier = Casual_ELM;
            Dificulty.EnergyGainMultiplier = Casual_EGM;
        }
        else
        if (Level == DificultyLevel.Easy)
        {
            Dificulty.DamageMultiplier = Easy_DM;
            Dificulty.AttackMultiplier = Easy_AM;
            Dificulty.EnergyLossMultiplier = Easy_ELM;
            Dificulty.EnergyGainMultiplier = Easy_EGM;
        }
        else
        if (Level == DificultyLevel.Normal)
        {
            Dificulty.DamageMultiplier = Normal_DM;
            Dificulty.AttackMultiplier = Normal_AM;
            Dificulty.EnergyLossMultiplier = Normal_ELM;
            Dificulty.EnergyGainMultiplier = Normal_EGM;
        }
        else
        if (Level == DificultyLevel.Hard)
        {
            Dificulty.DamageMultiplier = Hard_DM;
            Dificulty.AttackMultiplier = Hard_AM;
            Dificulty.EnergyLossMultiplier = Hard_ELM;
            Dificulty.EnergyGainMultiplier = Hard_EGM;
        }
        else
        if (Level == DificultyLevel.Harder)
        {
            Dificulty.DamageMultiplier = Harder_DM;
            Dificulty.AttackMultiplier = Harder_AM;
            Dificulty.EnergyLossMultiplier = Harder_ELM;
            Dificulty.EnergyGainMultiplier = Harder_EGM;
        }
        else
        if (Level == DificultyLevel.Challange)
        {
            Dificulty.DamageMultiplier = Challange_DM;
            Dificulty.AttackMultiplier = Challange_AM;
            Dificulty.EnergyLossMultiplier = Challange_ELM;
            Dificulty.EnergyGainMultiplier = Challange_EGM;
        }
        string MSGSend = "D: " + DamageMultiplier + "A: " + AttackMultiplier + " EL: " + EnergyLossMultiplier + " EG: " + EnergyGainMultiplier;
    }
    /// <summary>
    /// Turns a stored number into a label; 4 shows as VERY HARD for the Harder level, and any value
    /// outside 0 to 5 gets the fallback label.
    /// </summary>
    public static string GetDificultyName(int type)
    {
        switch (type)
        {
            case 0:
                {
                    return "[ CASUAL ]";
                }
            case 1:
                {
                    return "[ EASY ]";
                }
            case 2:
                {
                    return "[ NORMAL ]";
                }
            case 3:
                {
                    return "[ HARD ]";
                }
            case 4:
                {
                    return "[ VERY HARD ]";
                }
            case 5:
                {
                    return "[ CHALLENGE ]";
                }
            default:
                {
                    return "[ SOMETHING ]";
                }
        }
    }
}
