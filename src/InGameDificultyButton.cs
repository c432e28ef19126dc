/*
 * Lets the player step the difficulty through six levels with left or right input while this
 * button is selected. OnEnable loads the saved index for the current save slot, and Update reads
 * the stick and d-pad. Each accepted step maps the index to Dificulty.Level through SetDifi, calls
 * the difficulty script's Set, and then refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.EventSystems;

public class InGameDificultyButton : MonoBehaviour
{
    public EventSystem EventSys;
    public Text DifiText;
    public Player Rewinp;
    bool OneInp;
    int type;
    void Start()
    {
       Rewinp = ReInput.players.GetPlayer(0);
    }
    void OnEnable()
    {
        DifiText.text = Dificulty.GetDificultyName(PlayerPrefs.GetInt("Dificulty" + SaveSlot.Slot));
        // GetInt returns 0 when the key is missing, so an unsaved slot starts at the first level.
        type = PlayerPrefs.GetInt("Dificulty" + SaveSlot.Slot);
    }
    // Update is called once per frame
    void Update()
    {
        float xaxis = Rewinp.GetAxisRaw("LeftAnalogX");
        float yaxis = Rewinp.GetAxisRaw("LeftAnalogY");

        // A held d-pad direction overrides the analog value on its axis.
        if (Rewinp.GetButton("D_left"))
        {
            xaxis = -1;
        }
        else if (Rewinp.GetButton("D_right"))
        {
            xaxis = 1;
        }

        if (Rewinp.GetButton("D_down"))
        {
            yaxis = -1;
        }
        else if (Rewinp.GetButton("D_up"))
        {
            yaxis = 1;
        }

        if (EventSys.currentSelectedGameObject != null && EventSys.currentSelectedGameObject.name == gameObject.name)
        {            
            // OneInp makes the input edge-triggered: a held tilt moves one step and does not
            // repeat until the stick recenters.
            if (!OneInp && xaxis > 0.5f)
            {
                type++;
                // Clamping keeps the index between 0 and 5. Pushing right at 5 still reapplies
                // level 5 and calls Set again.
                type = Mathf.Clamp(type, 0, 5);
                SetDifi(type);
                Dificulty.GetDificultyScript().Set();
                DifiText.text = Dificulty.GetDificultyName(type);
                OneInp = true;
            }
            if (!OneInp && xaxis < -0.5f)
            {
                type--;
                type = Mathf.Clamp(type, 0, 5);
                SetDifi(type);
                Dificulty.GetDificultyScript().Set();
                DifiText.text = Dificulty.GetDificultyName(type);
                OneInp = true;
            }
        }
        // Input is re-armed only when both stick axes are inside ±0.2 and no d-pad button is held.
        if (xaxis < 0.2f && xaxis > -0.2f && yaxis < 0.2f && yaxis > -0.2f && !Rewinp.GetButton("D_left") && !Rewinp.GetButton("D_right") && !Rewinp.GetButton("D_up") && !Rewinp.GetButton("D_down"))
        {
            OneInp = false;
        }
    }
    /// <summary>
    /// Index 0 maps to Casual and index 5 maps to Challange; any other value leaves Level
    /// unchanged.
    /// </summary>
    void SetDifi(int type)
    {
        switch (type)
        {
            case 0:
                Dificulty.Level = DificultyLevel.Casual;
                break;
            case 1:
                Dificulty.Level = DificultyLevel.Easy;
                break;
            case 2:
                Dificulty.Level = DificultyLevel.Normal;
                break;
            case 3:
                Dificulty.Level = DificultyLevel.Hard;
                break;
            case 4:
                Dificulty.Level = DificultyLevel.Harder;
                break;
            case 5:
                Dificulty.Level = DificultyLevel.Challange;
                break;
        }
    }
}
