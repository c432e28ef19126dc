/*
 * Moves a UI marker each frame to mirror the stick input, mapping input z to y, scaled by Size.
 */
using UnityEngine;
public class AnalogDebug : MonoBehaviour
{
    public PlayerBinput Inp;
    public RectTransform AnalogStickPos;
    public float Size;

    void Update()
    {
        Vector3 stick = new Vector3(Inp.UtopiaInput.x,Inp.UtopiaInput.z,Inp.UtopiaInput.y);
        AnalogStickPos.localPosition = stick * Size;
    }
}
