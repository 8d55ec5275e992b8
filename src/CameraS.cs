/*
 * Steps the camera toward the player on each unpaused frame while ShakingBool is false, keeping z
 * at -20. A short timer also switches suavitatCamera between 10 and 6.
 */
using UnityEngine;

public class CameraS : MonoBehaviour {

    public GameObject Player;
    public float suavitatCamera;
    public float rangeCamera;

    public Vector3 cameraActualPos;
    public Vector3 cameraRelativePos;
    public Vector3 cameraFuturePos;

    public float DashTpTimer;
    public float DashTpTimerMax;

    public bool ShakingBool;

	// Use this for initialization
	void Start () {
        Player = GameObject.FindGameObjectWithTag("Player");
        rangeCamera = .05f;
        cameraActualPos = Player.transform.position;
        cameraRelativePos = Player.transform.position;
        suavitatCamera = 6;
        DashTpTimer = 0;
        DashTpTimerMax = .5f;
	}
	
	// Update is called once per frame
	void Update () {

        if (!Player.GetComponent<PlayerScript>().GamePaused)
        {

            // The timer counts only while it is nonzero. It holds suavitatCamera at 10 for 0.5 s,
            // then resets to 0 and sets the value back to 6.
            if (DashTpTimer != 0)
            {
                DashTpTimer += Time.deltaTime;

                if (DashTpTimer < DashTpTimerMax)
                {
                    SlowCamera(true);
                }
                else if (DashTpTimer >= DashTpTimerMax)
                {
                    DashTpTimer = 0;
                    SlowCamera(false);
                }
            }

            if (!ShakingBool)
            {
                // Unity's Vector3 inequality is approximate, so stepping stops once the camera is
                // within a tiny distance of the player.
                if (transform.position != Player.transform.position)
                {
                    // The first term is a fixed 1.5-unit step per frame toward the player,
                    // whatever the distance; the second term adds a 0.05-unit nudge along the
                    // player's Octvector direction.
                    transform.position += (Player.transform.position - transform.position) * 1.5f / (Player.transform.position - transform.position).magnitude + Player.GetComponent<PlayerScript>().Octvector.normalized * rangeCamera;
                    // The step also moves along z, so z is pinned back to -20 to keep the camera
                    // in front of the sprite plane.
                    transform.position = new Vector3(transform.position.x, transform.position.y, -20);
                }
            }
        }
    }

    public void SlowCamera(bool CameraSpeedOnTP)
    {
        if (CameraSpeedOnTP)
        {
            suavitatCamera = 10f;
        }
        else
        {
            suavitatCamera = 6;
        }
    }

}
