using UnityEngine;

public class MathTestScript : MonoBehaviour
{
    int lastStageBeaten;

    //Inspector set
    public bool[] StagesCompleted = new bool[7];

    //WHICH stage should this be mapped to. This value is solely used as the
    //highest index to set "completed" to true
    public int StageIndex = 3;

    private void OnEnable()
    {
        // Inclusive bound: StageIndex 3 marks indices 0 to 3, and it must stay below the array
        // length.
        for(int i = 0; i <= StageIndex; i++)
        {
            StagesCompleted[i] = true;
        }

        for (int i = 0; i < StagesCompleted.Length; i++)
        {
            Debug.Log(StagesCompleted[i]);
        }
    }
}
