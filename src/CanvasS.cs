/*
 * Draws an immediate-mode Quit button only while the player's PlayerScript reports the game
 * paused; clicking it calls Application.Quit.
 */
using UnityEngine;

public class CanvasS : MonoBehaviour {

    public GameObject Player;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnGUI()
    {
        if (Player.GetComponent<PlayerScript>().GamePaused)
        {
            // The Rect is in screen pixels from the top-left corner: a 300×100 button at (300,
            // 300).
            if (GUI.Button(new Rect(300, 300, 300, 100), "Quit"))
            {
                Application.Quit();
            }
        }
    }
}
