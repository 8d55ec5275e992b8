/*
 * Works like the other bullet but with speed 1.5, giving 15 units per second along local up; it is
 * destroyed when it hits an object tagged Player or Pared.
 */
using UnityEngine;

public class BulletFranco : MonoBehaviour {

    public Rigidbody2D bodisitioBala;

    bool starting;
    public float speed;

    // Use this for initialization
    void Start () {
        speed = 1.5f;
        starting = false;
        bodisitioBala = GetComponent<Rigidbody2D>();
        // Velocity is set only once; after that only physics changes it, since Update is empty.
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
