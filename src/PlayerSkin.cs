using UnityEngine;

public class PlayerSkin : MonoBehaviour
{
    public Animator CharacterAnimator;

    public PlayerBhysics Player;
    public float skinRotationSpeed;

    // Update is called once per frame
    void Update()
    {
        // Action is forced back to 0 every frame.
        CharacterAnimator.SetInteger("Action", 0);
        CharacterAnimator.SetFloat("GroundSpeed", GetComponent<Rigidbody>().velocity.magnitude);
        // Faces the model along the Rigidbody's velocity, easing at skinRotationSpeed per second;
        // standing still keeps the current heading.
        if (GetComponent<Rigidbody>().velocity != Vector3.zero)
        {
            Quaternion lookrotation = Quaternion.LookRotation(GetComponent<Rigidbody>().velocity, transform.up);
            CharacterAnimator.transform.rotation = Quaternion.Lerp(CharacterAnimator.transform.rotation, lookrotation, Time.deltaTime * skinRotationSpeed);
        }
    }
}
