/*
 * Frames a two-phase boss fight and runs the hand-off between phases, working in LateUpdate so its
 * camera placement comes after other per-frame updates. While is2D is set, it centres the camera
 * between the player and the 2D boss and pulls back with their distance. NextPhase clears is2D and
 * starts a timed transition that swaps the 2D boss and stage for the 3D ones. When the transition
 * ends, the next frame re-enables player input once.
 */
using UnityEngine;

public class FloatBossFightControl : MonoBehaviour
{
    public GameObject Player;
    public GameObject Float2DBoss;
    public GameObject Float3DBoss;


    public HedgeCamera Cam;
    public PlayerBinput Input;

    public Vector2 DistanceMinMax;

    Vector3 playerPos;
    Vector3 midmid;
    float dist;


    bool trans;
    bool changed;
    bool is3D;

    [Header("Transition Transform")]
    public GameObject CameraPos_T;
    public Transform FloatPos_T;
    public ParticleSystem BGParti;
    float count_t;

    public GameObject Stage2D;
    public GameObject Stage3D;

    public Transform ResetFarkPos;

    public float DistanceMultiplier = 1;

    /// <summary>
    /// Smoothed camera distance. It starts at 20, so the first frames ease from there.
    /// </summary>
    float distlerped = 20;
    bool is2D = true;

    private void LateUpdate()
    {
        if (is2D == true)
        {
            playerPos = Player.transform.position;
            Vector3 bossPos = Float2DBoss.transform.position;

            Vector3[] positions = new Vector3[2];
            positions[0] = bossPos;
            positions[1] = playerPos;

            Cam.CustomDistance = true;

            // Example: boss 16 units away, multiplier 1, and a range that includes 16. dist is 16,
            // and once distlerped settles the camera sits 16 back along -x and 3 + 4 = 7 up from
            // the midpoint.
            dist = Vector3.Distance(playerPos, bossPos) * DistanceMultiplier;
            dist = Mathf.Clamp(dist, DistanceMinMax.x, DistanceMinMax.y);

            distlerped = Mathf.Lerp(distlerped, dist, Time.deltaTime * 5);
            Cam.CameraMaxDistance = -distlerped;


            Vector3 camoffset = new Vector3(-distlerped, 3 + distlerped * 0.25f, 0);

            Cam.transform.position = CenterOfVectors(positions) + camoffset;

            Cam.Cam.fieldOfView = 50;

            Cam.ShakeDown();



        }
        else if (trans == true)
        {

            Player.SetActive(false);
            Cam.Cam.fieldOfView = CameraPos_T.GetComponent<Camera>().fieldOfView;
            Input.enabled = false;
            // count_t adds up frame time. The branch re-snaps the camera and both bosses every
            // frame until it ends.
            count_t += Time.deltaTime;
            Cam.transform.position = CameraPos_T.transform.position;
            Cam.transform.rotation = CameraPos_T.transform.rotation;

            Float2DBoss.transform.position =FloatPos_T.position;
            Float2DBoss.transform.rotation =FloatPos_T.rotation;

            Float2DBoss.GetComponent<FloatBattleBehaviour>().enabled = false;


            
            Float3DBoss.transform.position = Float2DBoss.transform.position;
            Float3DBoss.transform.rotation = Float2DBoss.transform.rotation;

            Cam.ShakeDown();

            // The changed flag makes the swap run once, at 2.5 seconds. At 5 seconds the player
            // returns and trans ends.
            if (count_t > 2.5f && !changed)
            {
                changed = true;
                BGParti.Play();
                Float2DBoss.SetActive(false);
                Stage2D.SetActive(false);

                Float3DBoss.SetActive(true);
                Stage3D.SetActive(true);

                TimeControl.SlowDown(1, .1f);
                Cam.Locked = true;
                Player.transform.position = ResetFarkPos.transform.position;
            }

            if (count_t > 5)
            {
                Player.SetActive(true);
                Cam.Cam.fieldOfView = Cam.InitialFOV;
                Cam.Mode = 1;
                trans = false;
                is3D = true;
            }
        }
        else if (is3D)
        {
            Input.enabled = true;
            // is3D lasts one frame, so input is enabled once and not forced on afterwards.
            is3D = false;
        }

    }

    public void NextPhase()
    {
        is2D = false;
        trans = true;
    }

    public static Vector3 CenterOfVectors(Vector3[] vectors)
    {
        Vector3 sum = Vector3.zero;
        // Null or empty input returns Vector3.zero instead of dividing by zero.
        if (vectors == null || vectors.Length == 0)
        {
            return sum;
        }

        foreach (Vector3 vec in vectors)
        {
            sum += vec;
        }

        return sum / vectors.Length;
    }
}
