/*
 * Per-letter animation that TextBox adds to drawn characters. It records the starting local
 * position, then each frame either bobs the letter on a sine wave or jitters it randomly around
 * that spot; other types leave it still.
 */
using UnityEngine;

public class LetterEffect : MonoBehaviour
{
    public LetterEffectType Type;
    public Vector3 iniPos;
    public float SinPower = 0.02f;
    public float SinDist = 10;
    public float SinSpeed = 2;
    // Use this for initialization
    void Start()
    {
        iniPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        switch (Type)
        {
            case LetterEffectType.Sin:
                Sinned();
                break;
            case LetterEffectType.Shake:
                Shake();
                break;
            default:
                break;
        }
    }
    // SIN
    public float ShakePower = 0.01f;
    void Sinned()
    {
        Vector3 pos = iniPos;
        // The phase uses the letter's x, which this never changes, so neighbours form a travelling
        // wave: with SinDist 10, letters 0.1 apart are 1 radian out of phase.
        pos.y = iniPos.y + Mathf.Sin((Time.time * SinSpeed) + (transform.localPosition.x * SinDist)) * SinPower;
        transform.localPosition = pos;
    }
    // Shake
    void Shake()
    {
        Vector3 pos = iniPos;
        // Offsets are redrawn from iniPos each frame, so the shake never drifts.
        pos.x = iniPos.x + UnityEngine.Random.Range(-ShakePower, ShakePower);
        pos.y = iniPos.y + UnityEngine.Random.Range(-ShakePower, ShakePower);
        transform.localPosition = pos;
    }
}
