using UnityEngine;

public class Boomscript : MonoBehaviour
{
    ParticleSystem particulas;
    Vector2 direction;
    bool destroying;
    // Start is called before the first frame update
    void Start()
    {
        particulas = GetComponent<ParticleSystem>();
        destroying = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (particulas.isEmitting == false && destroying == false)
        {
            Invoke("Death", 0.33f);
            destroying = true;
        }
    }

    void Death()//Destruye objeto para reciclar memoria.
    {
        Destroy(gameObject);

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Arania")
        {
            collision.gameObject.GetComponent < Araknoid > ().Mycircle.SetActive(true);
            collision.gameObject.GetComponent<Araknoid>().exploding = true;
            collision.gameObject.GetComponent<Araknoid>().Exploding();
        }
    }
}
