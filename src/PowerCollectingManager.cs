/*
 * Holds up to three collected powers in static slots (right, down and left), saves them per save
 * slot in PlayerPrefs, and switches the character to a stored power on a D-pad press. A pickup
 * tagged Power is identified by its name, and it is stored and switched to only when no slot
 * already holds that power. Update reads the D-pad through Rewired player 0, accepts a press only
 * after 0.16 s since the last one, and refreshes the slot icons every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
public class PowerCollectingManager : MonoBehaviour
{

    PlayerBinput Inp;
    ActionManager Actions;
    public ParticleSystem Particle;
    public AudioSource ChangeSfx;
    public AudioSource Sfx;
    private Player Rewinp;
    public AttackEvents Attacks;

    [Header("Rest")]
    public CharcterAnimatorChange CharacterScript;

    public Animator Up;
    public Animator Down;
    public Animator Left;
    public Animator Right;

    /// <summary>
    /// Power ids: 0 marks an empty slot, and 1 to 5 are HAMMER, EDGY, BLADE, BIKE and ARMOR. Each
    /// id also indexes Icons.
    /// </summary>
    public static int Power_Down;
    public static int Power_Left;
    public static int Power_Right;
    public Sprite[] Icons;
    public Image Icon_Down;
    public Image Icon_Left;
    public Image Icon_Right;

    // Start is called before the first frame update
    void Start()
    {
        Inp = GetComponent<PlayerBinput>();
        Actions = GetComponent<ActionManager>();
        Rewinp = ReInput.players.GetPlayer(0);
        // Only the right key is checked. If it exists, all three slots are read; otherwise the
        // current static values are written.
        if (PlayerPrefs.HasKey("P_Right"+SaveSlot.Slot))
        {
            Power_Right = PlayerPrefs.GetInt("P_Right" + SaveSlot.Slot);
            Power_Down = PlayerPrefs.GetInt("P_Down" + SaveSlot.Slot);
            Power_Left = PlayerPrefs.GetInt("P_Left" + SaveSlot.Slot);
        }
        else
        {
            SavePower();
        }
    }

    /// <summary>
    /// Seconds since the last accepted D-pad press; FetchStoreIten resets it to 0.
    /// </summary>
    float trigcount;
    // Update is called once per frame
    void Update()
    {
        float transverse = 0;
        float longitudinal = 0;
        // No input is read while paused (timeScale 0) or during action 4, so both axes stay 0.
        if (Time.timeScale > 0 && Actions.Action != 4)
        {
            if (Rewinp.GetButton("D_right"))
            {
                transverse = 1;
            }
            else if (Rewinp.GetButton("D_left"))
            {
                transverse = -1;
            }

            if (Rewinp.GetButton("D_up"))
            {
                longitudinal = 1;
            }
            else if (Rewinp.GetButton("D_down"))
            {
                longitudinal = -1;
            }
        }

        SetIcons();

        // Horizontal and vertical presses are checked separately, so a diagonal press fetches
        // twice in one frame, and the vertical fetch runs last and sets the final power.
        if (trigcount > 0.16f)
        {
            if (transverse > 0.5f)
            {
                Right.Play("DpadShow", 0);
                FetchStoreIten(1);
            }
            else
            if (transverse < -0.5f)
            {
                Left.Play("DpadShow", 0);

                FetchStoreIten(3);
            }
            if (longitudinal > 0.5f)
            {
                Up.Play("DpadShow", 0);
                FetchStoreIten(0);
            }
            else
            if (longitudinal < -0.5f)
            {
                Down.Play("DpadShow", 0);
                FetchStoreIten(2);
            }
        }


        trigcount += Time.deltaTime;
    }

    void SetIcons()
    {
        // Icons needs an entry for every power id up to 5, because the ids index it directly.
        Icon_Down.sprite = Icons[Power_Down];
        Icon_Left.sprite = Icons[Power_Left];
        Icon_Right.sprite = Icons[Power_Right];
    }

    void StorePower(int power)
    {
        // Fills the first empty slot in the order Right, Down, Left, and saves after any change.
        if (Power_Right == 0)
        {
            Power_Right = power;
        }
        else
        if (Power_Down == 0)
        {
            Power_Down = power;
        }
        else
        if (Power_Left == 0)
        {
            Power_Left = power;
        }
        else
        if (CharcterAnimatorChange.Character == Power_Left)
        {
            Power_Left = power;
        }
        else
        if (CharcterAnimatorChange.Character == Power_Right)
        {
            Power_Right = power;
        }
        else
        if (CharcterAnimatorChange.Character == Power_Down)
        {
            Power_Down = power;
        }
        else
        {
            // If no slot matches the current character, the powers shift along and the one in Left
            // is dropped. For example, Right 1, Down 2, Left 3 with power 4 collected become Right
            // 4, Down 1, Left 2.
            Power_Left = Power_Down;
            Power_Down = Power_Right;
            Power_Right = power;
        }

        SavePower();
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Power")
        {
            // CheckIfYouHave is true only for a known power name that no slot holds yet, so a
            // duplicate pickup is left in the scene.
            if (CheckIfYouHave(col.name))
            {
                Sfx.Play();
                SwitchPower(col.name);
                Destroy(col.gameObject);
            }
        }
    }

    public void SwitchPower(string Name)
    {
        Particle.Play();
        Sfx.Play();
        // RunningMulti is reset to 1 before the name is checked.
        Actions.Action00.CharacterAnimator.SetFloat("RunningMulti", 1);
        switch (Name)
        {
            case "HAMMER":
                if (!CheckIfYouAlreadyHaveThisPower(1))
                {
                    StorePower(1);
                    CharacterScript.Switch(1);
                }
                break;
            case "EDGY":
                if (!CheckIfYouAlreadyHaveThisPower(2))
                {
                    StorePower(2);
                    CharacterScript.Switch(2);
                }
                break;
            case "BLADE":
                if (!CheckIfYouAlreadyHaveThisPower(3))
                {
                    StorePower(3);

                    CharacterScript.Switch(3);
                }
                break;
            case "BIKE":
                if (!CheckIfYouAlreadyHaveThisPower(4))
                {
                    StorePower(4);

                    CharacterScript.Switch(4);
                }
                break;
            case "ARMOR":
                if (!CheckIfYouAlreadyHaveThisPower(5))
                {
                    StorePower(5);

                    CharacterScript.Switch(5);
                }
                break;
            default:
                // An unknown name switches the character to power 0 without storing anything.
                CharacterScript.Switch(0);
                break;
        }
    }

    public bool CheckIfYouHave(string Name)
    {


        switch (Name)
        {
            case "HAMMER":
                if (!CheckIfYouAlreadyHaveThisPower(1))
                {
                    return true;
                }
                break;
            case "EDGY":
                if (!CheckIfYouAlreadyHaveThisPower(2))
                {
                    return true;
                }
                break;
            case "BLADE":
                if (!CheckIfYouAlreadyHaveThisPower(3))
                {
                    return true;
                }
                break;
            case "BIKE":
                if (!CheckIfYouAlreadyHaveThisPower(4))
                {
                    return true;
                }
                break;
            case "ARMOR":
                if (!CheckIfYouAlreadyHaveThisPower(5))
                {
                    return true;
                }
                break;
            default:
                return false;
        }

        return false;
    }

    public void SwitchPower(int type)
    {
        // The D-pad path stops the active integrated hitboxes, returns to action 0 and clears the
        // attack counter before switching, so no attack state from the old power keeps running. An
        // empty slot passes 0 here.
        Attacks.B_IntegratedHitBoxStopObjectMultiple(Attacks.IntegratedHitBox);
        Actions.ChangeAction(0);
        Particle.Play();
        ChangeSfx.Play();
        CharacterScript.Switch(type);
        Actions.Action00.AttackCounter = 0;
    }

    public bool CheckIfYouAlreadyHaveThisPower(int power)
    {
        // Checks all three slots. Called with 0, it returns true whenever any slot is empty.
        if (power == Power_Right)
        {
            return true;
        }
        if (power == Power_Down)
        {
            return true;
        }
        if (power == Power_Left)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Update sends 1 for a right press and 3 for a left press. Dir 1 selects Power_Right, 3
    /// selects Power_Left and 2 selects Power_Down; anything else, including up (0), switches to 0.
    /// </summary>
    public void FetchStoreIten(int Dir)
    {
        // Clearing trigcount restarts the 0.16 s wait before Update accepts another D-pad press.
        trigcount = 0;
        switch (Dir)
        {
            case 1:
                SwitchPower(Power_Right);
                break;
            case 2:
                SwitchPower(Power_Down);
                break;
            case 3:
                SwitchPower(Power_Left);
                break;
            default:
                SwitchPower(0);
                break;
        }
    }

    public static void SavePower()
    {
        // Each key joins the slot name with SaveSlot.Slot, so each save slot keeps its own powers;
        // for example, slot 2 gives the key P_Right2.
        PlayerPrefs.SetInt("P_Right" + SaveSlot.Slot, Power_Right);
        PlayerPrefs.SetInt("P_Down" + SaveSlot.Slot, Power_Down);
        PlayerPrefs.SetInt("P_Left" + SaveSlot.Slot, Power_Left);
    }
}
