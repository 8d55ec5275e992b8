/*
 * Keeps a static reference to one manager instance and offers a helper that rotates a vector 90°
 * in the XY plane.
 */
using UnityEngine;

public class GameManagerPro : MonoBehaviour {

	//Otras referencias
    public GameObject Player;
    public GameObject PlayerPrefab;

	public static GameManagerPro _instance;

	// Use this for initialization
	void Awake () {
		if (_instance != null)
		{
			// Destroy(this) removes only this component and leaves its GameObject in place.
			Destroy(this);
		}
		else
		{
			_instance = this;
		}
	}
    void Start()
    {
    }


	
	// Update is called once per frame
	void Update () {
		
	}

    public Vector3 NormalVector(Vector3 VectorO)
    {

        // (x, y) becomes (-y, x), and z is set to 0.
        VectorO = new Vector3(-VectorO.y, VectorO.x, 0);

        return VectorO;
    }
}
