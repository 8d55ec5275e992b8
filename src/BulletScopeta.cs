/*
 * Moves the object each frame by dir per second; dir is zeroed in Start, so the object stays still
 * until dir is set.
 */
using UnityEngine;

public class BulletScopeta : MonoBehaviour {
    public Vector2 dir;

    // Use this for initialization
    void Start () {
        dir = new Vector2(0, 0);
    }
	
	// Update is called once per frame
	void Update () {
        // Multiplying by deltaTime makes dir a speed in units per second.
        transform.position += new Vector3(dir.x, dir.y, 0) * Time.deltaTime;
    }

}
