/*
 * Gives a spawned bullet a constant velocity of 10 units per second along its local up, and
 * destroys it when it touches an object tagged Player or Pared.
 */
using UnityEngine;

public class BulletBS : MonoBehaviour {

    public Rigidbody2D bodisitioBala;

    bool starting;
    public float speed;

    // Use this for initialization
    void Start () {
        speed = 1f;
        starting = false;
        bodisitioBala = GetComponent<Rigidbody2D>();
        // Multiplying the rotation by up turns the spawn rotation into a world direction; a
        // shooter using LookRotation(Vector3.forward, dir) therefore gets velocity along dir.
        bodisitioBala.velocity = transform.rotation * Vector3.up * 10 * speed;
    }
	
	// Update is called once per frame
	void Update () {

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag=="Pared") //Si la bala choca cone algo
        {
            Destroy(gameObject); //Destruye la bala
        }
    }
}
