/*
 * Reveals a plane object the first time the player enters the trigger, and while enabled counts
 * seconds up to DestroyTime, then destroys its parent object.
 */
using UnityEngine;

public class PlaneTrigger : MonoBehaviour {
    float counter;
    public GameObject PlaneObject;
    public float DestroyTime;
    bool Triggered;

    public Animator PlaneAnim;
    public float PlaneSpeed = 1;
    private void Update() {

        if(PlaneAnim) {
            PlaneAnim.speed = PlaneSpeed;
        }
        

           counter += Time.deltaTime;

         if(counter > DestroyTime) {
          Destroy(transform.parent.gameObject);
         }
        



    }

    void StartSequence() {
        PlaneObject.SetActive(true);
        // Enabling the component starts Update, which drives both PlaneAnim's speed and the
        // destroy timer.
        this.enabled = true;
    }

    void OnTriggerEnter(Collider col) {
        if(col.tag == "Player" && !Triggered) {
            Triggered = true;
            StartSequence();
        }
    }
}
