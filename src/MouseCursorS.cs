/*
 * Replaces the system cursor with this object. It hides the OS cursor, pulses an attached light
 * with two endless yoyo tweens and moves to the mouse's world position on every frame.
 */
using UnityEngine;
using DG.Tweening;

public class MouseCursorS : MonoBehaviour {
    public Light myLight;
    GameObject Player;

	// Use this for initialization
	void Start () {
        Player = GameObject.Find("Player");
        Cursor.visible = false;

        // Intensity tweens to 0.6 over 0.3 s and back forever (-1 loops), while range tweens
        // separately to 0.5 over 1 s, so the two pulses run at different rates.
        DOTween.To(() => myLight.intensity, x => myLight.intensity = x, .6f, .3f).SetLoops(-1, LoopType.Yoyo);
        DOTween.To(() => myLight.range, x => myLight.range = x, .5f, 1f).SetLoops(-1, LoopType.Yoyo);

    }

    // Update is called once per frame
    void Update () {

        // Runs every frame whether or not the game is paused, so the cursor stays usable on the
        // pause screen.
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(transform.position.x, transform.position.y, 0); // Z a 0
    }
}
