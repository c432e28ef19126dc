/*
 * A dialog system in two parts that talk through TextBox's static fields. ChatboxDialog, an
 * Animator state behaviour, steps through parallel arrays of lines, speakers, voices, box colors
 * and talk animations, pushes each entry into the statics and raises Write. After the last line, a
 * button press sets GoToNext. TextBox reacts in LateUpdate: it clears old letters, spawns one
 * TextMeshPro object per character at a running pen position with wrapping and inline effect
 * markers, then shows the next button and sets NextIsUp. IsWrittingAndBoxIsUp makes ChatboxDialog
 * hold its timer while text is being drawn.
 */
using UnityEngine;
using System;
using TMPro;
using Rewired;

/// <summary>
/// Holds one conversation; its arrays are read together at Index, and all but TalkAnim reuse their
/// last entry when shorter than Text.
/// </summary>
public class ChatboxDialog : StateMachineBehaviour
{
    public string[] Text;
    public string[] Char;
    public AudioClip[] Voice;
    public Color[] BoxColor;
    public int[] TalkAnim;

    /// <summary>
    /// Index of the next line to send; 0 means nothing has been sent yet, which selects the initial
    /// Delay wait.
    /// </summary>
    int Index = 0;
    public float Delay = 1;
    public float IntraTextDelay = 0.1f;
    private float count = 0;
    public bool Active = true;
    public float NextDelay = 0.1f;
    /// <summary>
    /// Unscaled time since the last accepted press; presses less than 0.25 s apart are ignored.
    /// </summary>
    float presscount;
    bool End;
    Player Pewinp;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Pewinp = ReInput.players.GetPlayer(0);
    }
    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Unscaled time keeps this debounce advancing when timeScale is 0, while count uses scaled
        // time and would stall.
        presscount += Time.unscaledDeltaTime;
        if (Active == true)
        {
            // Holding count at zero while the box draws means every delay starts only after the
            // text has finished.
            if (TextBox.IsWrittingAndBoxIsUp) { count = 0; }
            else
            {
                count += Time.deltaTime;
                if (Index == 0)
                {
                    // The first line opens on its own after Delay seconds; each later line needs a
                    // button press.
                    if (count > Delay)
                    {
                        WriteText();
                    }
                }
                else
                {
                    if (Index < Text.Length && count > IntraTextDelay)
                    {
                        if (Pewinp.GetButtonDown("Jump") ||
                           Pewinp.GetButtonDown("AttackLight"))
                        {
                            if (presscount > 0.25f)
                            {
                                presscount = 0;
                                WriteText();
                            }
                        }
                    }
                    if (Index >= Text.Length)
                    {
                        if (TextBox.NextIsUp)
                        {
                            // && binds tighter than ||, so the 0.2 s count check applies only to
                            // AttackLight and a Jump press passes on its own.
                            if (Pewinp.GetButtonDown("Jump") ||
                               Pewinp.GetButtonDown("AttackLight") && count > 0.2f)
                            {
                                if (presscount > 0.25f)
                                {
                                    presscount = 0;
                                    // NextDelay is set negative so TextBox counts it up to zero
                                    // before firing Next: with NextDelay 0.1, Next runs about 0.1
                                    // s later. Active false turns later updates here into no-ops.
                                    TextBox.NextDelay = -NextDelay;
                                    TextBox.GoToNext = true;
                                    Active = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Publishes the line at Index to TextBox; Voice, BoxColor and Char are clamped, so a single
    /// BoxColor entry colours every line, while TalkAnim, when non-empty, is read at Index with no
    /// clamping.
    /// </summary>
    void WriteText()
    {
        count = 0;
        TextBox.boxColor = BoxColor[Mathf.Clamp(Index, 0, BoxColor.Length - 1)];
        TextBox.DialogClip = Voice[Mathf.Clamp(Index, 0, Voice.Length - 1)];
        TextBox.characterName = Char[Mathf.Clamp(Index, 0, Char.Length - 1)];
        TextBox.writeText = Text[Mathf.Clamp(Index, 0, Text.Length - 1)];
        // TalkAnim values outside 0 to 3 raise no talk trigger.
        if (TalkAnim.Length > 0)
        {
            if (TalkAnim[Index] == 0) { TextBox.Talk00 = true; }
            if (TalkAnim[Index] == 1) { TextBox.Talk01 = true; }
            if (TalkAnim[Index] == 2) { TextBox.Talk02 = true; }
            if (TalkAnim[Index] == 3) { TextBox.Talk03 = true; }
        }
        TextBox.Write = true;
        Index += 1;
    }
}
/// <summary>
/// Draws dialog text one letter object at a time under Box. Its static fields are filled by
/// ChatboxDialog, and Start resets them because statics keep their values across scene loads.
/// </summary>
public class TextBox : MonoBehaviour
{
    //Dialog Main Vars
    public static bool IsWrittingAndBoxIsUp;
    public static string writeText;
    public static string characterName;
    public static bool GoToNext;
    public static bool Write = false;
    public static AudioClip DialogClip;
    public static Color boxColor;
    public static bool Talk00, Talk01, Talk02, Talk03;
    //Transform Initial Vars
    public Transform Box;
    /// <summary>
    /// Position in writeText of the next character to draw; it returns to 0 when a line finishes.
    /// </summary>
    int Index = 0;
    public TextMeshPro CharacterName;
    //Array Creator Vars
    public GameObject Letter;
    /// <summary>
    /// LineCut.x is the pen x beyond which a space breaks the line; LineCut.y is a hard limit that
    /// breaks even mid-word.
    /// </summary>
    public Vector2 LineCut;
    /// <summary>
    /// Pen position in Box's local space: x grows to the right, and y drops by LineSpacing for each
    /// new line.
    /// </summary>
    Vector3 pos;
    bool Done = false;
    public float LineSpacing = 32;
    public float LetterSpacing = 16;
    public float SpaceBarSpacing = 0.1f;
    public Vector2 PitchRandomness;
    float textDrawnCount = 0;
    public int WriteSpeed = 1;
    public Animator Anim;
    //NextButton
    public GameObject NextButton;
    public static bool NextIsUp = false;
    public AudioSource PressNextSource;
    public AudioSource LetterBipSource;
    /// <summary>
    /// Counts up from the negative value ChatboxDialog sets; Next fires once it passes 0.
    /// </summary>
    public static float NextDelay;
    //VariableAndPostFX
    LetterEffectType letterFX = LetterEffectType.Null;
    //MyPlayer
    Player Pewinp;
    public MeshRenderer BoxRenderer;
    bool destroyChild = true;
    bool playButtonSource = true;
    // Use this for initialization
    void Start()
    {
        Pewinp = ReInput.players.GetPlayer(0);
        // The clip already on the bip source is the default voice until a line supplies one.
        DialogClip = LetterBipSource.clip;
        NextIsUp = false;
        // Child 0 stays hidden until the first letters of a line are drawn.
        transform.GetChild(0).gameObject.SetActive(false);
        GoToNext = false;
        boxColor = Color.gray;
        IsWrittingAndBoxIsUp = false;
    }
    /// <summary>
    /// Fires the Animator's Next trigger and clears the handoff flags; playButtonSource is rearmed
    /// so the next GoToNext plays the press sound once.
    /// </summary>
    void Next()
    {
        Anim.SetTrigger("Next");
        NextIsUp = false;
        GoToNext = false;
        NextButton.SetActive(true);
        playButtonSource = true;
    }
    // Update is called once per frame
    void LateUpdate()
    {
        // Once a line is fully drawn, ChatboxDialog's timer may run again.
        if(NextIsUp)
        {
            IsWrittingAndBoxIsUp = false;
        }
        if (GoToNext)
        {
            if (playButtonSource)
            {
                playButtonSource = false;
                PressNextSource.Play();
                transform.GetChild(0).gameObject.SetActive(false);
            }
            // GoToNext stays set while NextDelay climbs, and Next clears it.
            NextDelay += Time.deltaTime;
            if (NextDelay > 0) { Next(); }
        }
        // Talk flags are one-shot: each is cleared as its trigger is set.
        if (Talk00)
        {
            Talk00 = false;
            Anim.SetTrigger("Char00Talk");
        }
        if (Talk01)
        {
            Talk01 = false;
            Anim.SetTrigger("Char01Talk");
        }
        if (Talk02)
        {
            Talk02 = false;
            Anim.SetTrigger("Char02Talk");
        }
        if (Talk03)
        {
            Talk03 = false;
            Anim.SetTrigger("Char03Talk");
        }
        if (Write)
        {
            textDrawnCount += Time.deltaTime;
            IsWrittingAndBoxIsUp = true;
            // A step runs once more than 0.016 s has built up, and at most once per frame; holding
            // Jump or AttackLight triples the letters drawn per step.
            if (textDrawnCount > 0.016f)
            {
                // Old letters are cleared only at the first step of a new line, so the previous
                // text stays visible until writing begins.
                if (destroyChild)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                    DestroyPreviousText();
                    destroyChild = false;
                }
                int lettersThisStep = 0;
                if (Pewinp.GetButton("Jump") ||
                    Pewinp.GetButton("AttackLight"))
                { lettersThisStep = WriteSpeed * 3; }
                else { lettersThisStep = WriteSpeed; }
                for (int i = 0; i < lettersThisStep; i++)
                {
                    WriteChracter();
                }
                // The bip restarts only after the previous one has ended, so it does not retrigger
                // on every letter.
                if (!LetterBipSource.isPlaying)
                {
                    LetterBipSource.clip = DialogClip;
                    LetterBipSource.Play();
                }
                NextButton.SetActive(false);
                CharacterName.text = characterName;
                textDrawnCount = 0;
            }
            // The color is reapplied each frame while writing; renderer.material works on this
            // renderer's own material instance.
            BoxRenderer.material.SetColor("_Color", boxColor);

        }
        // Done is raised by WriteChracter past the end of the text; resetting the pen and Index
        // readies TextBox for the next Write.
        if (Done)
        {
            NextIsUp = true;
            NextButton.SetActive(true);
            destroyChild = true;
            pos = Vector3.zero;
            Done = false;
            Index = 0;
        }
    }
    void FixedUpdate()
    {

    }
    /// <summary>
    /// INI
    /// </summary>
    void DestroyPreviousText()
    {
        // Destroy is deferred to frame end, so childCount stays the same during the loop and every
        // child is visited.
        if (Box.childCount > 0)
        {
            for (int i = 0; i < Box.childCount; i++)
            {
                Destroy(Box.GetChild(i).GetComponent<TextMeshPro>());
                Destroy(Box.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Draws the character at Index and advances the pen; past the end of writeText it clears Write
    /// and raises Done instead of drawing.
    /// </summary>
    void WriteChracter()
    {
        string charToGet;

        if (Index < writeText.Length)
        {
            charToGet = writeText[Index].ToString();
        }
        else { charToGet = "A"; Write = false; Done = true; return; }

        // `, ^ and ~ are markers, not drawn: they switch later letters to sine bob, to shake, or
        // to no effect.
        if (charToGet != "`" && charToGet != "^" && charToGet != "~")
        {
            GameObject MSG; TextMeshPro MSGText; MeshRenderer Ren; RectTransform Rec;
            MSG = Instantiate(Letter, Box, false);
            MSGText = MSG.GetComponent<TextMeshPro>();
            Ren = MSG.GetComponent<MeshRenderer>();
            Rec = MSG.GetComponent<RectTransform>();
            Rec.localPosition = new Vector3(pos.x, pos.y, 0);
            MSG.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(
                PitchRandomness.x, PitchRandomness.y);
            MSGText.text = charToGet;
            // Forcing the mesh update makes the renderer bounds match this glyph before they set
            // the advance.
            MSGText.ForceMeshUpdate();
            if (charToGet != " ")
            {
                // Advance is the glyph's rendered width plus LetterSpacing; a space advances by
                // SpaceBarSpacing alone.
                pos.x += Ren.bounds.size.x + LetterSpacing;
            }
            else
            {
                pos.x += SpaceBarSpacing;
            }
            // Cos and SinCos attach nothing here.
            switch (letterFX)
            {
                case LetterEffectType.Sin:
                    LetterEffect sinEffect = MSG.AddComponent<LetterEffect>();
                    sinEffect.Type = LetterEffectType.Sin;
                    break;
                case LetterEffectType.Shake:
                    LetterEffect shakeEffect = MSG.AddComponent<LetterEffect>();
                    shakeEffect.Type = LetterEffectType.Shake;
                    break;
                case LetterEffectType.Cos:
                    break;
                case LetterEffectType.SinCos:
                    break;
                case LetterEffectType.Null:
                    break;
                default:
                    break;
            }
        }
        else if (charToGet == "`") { letterFX = LetterEffectType.Sin; }
        else if (charToGet == "^") { letterFX = LetterEffectType.Shake; }
        else if (charToGet == "~") { letterFX = LetterEffectType.Null; }
        Index += 1;
        // With LineCut (300, 400), a space drawn past x 300 starts a new line, and a word that
        // pushes x past 400 breaks wherever it is.
        if (pos.x > LineCut.x)
        {
            if (charToGet == " ")
            {
                pos.x = 0;
                pos.y -= LineSpacing;
            }
            if (pos.x > LineCut.y)
            {
                pos.x = 0;
                pos.y -= LineSpacing;
            }
        }
    }
}
