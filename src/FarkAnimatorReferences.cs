/*
 * Publishes its Animators through the static GlobalAnimators on Start and returns the one chosen
 * by CharcterAnimatorChange.Character, which must be a valid index.
 */
using UnityEngine;

public class FarkAnimatorReferences : MonoBehaviour {

    public Animator[] Animators;
    public Transform AnimatorParent;

    public static Animator[] GlobalAnimators; 

    // Use this for initialization
    void Start () {
        GlobalAnimators = new Animator[Animators.Length];

		for(int i = 0;i<Animators.Length;i++)
        {
            GlobalAnimators[i] = Animators[i];
        }
    }



    public Animator GetAnimator()
    {
        return Animators[CharcterAnimatorChange.Character];
    }

}
