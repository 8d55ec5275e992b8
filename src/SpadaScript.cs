using UnityEngine;

public class SpadaScript : MonoBehaviour
{
    public Vector3 direction;
    bool rebote;
    float girador;
    // Start is called before the first frame update
    void Start()
    {
        rebote = false;
        girador = 10;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = transform.position + direction * Time.deltaTime * 5;
        transform.Rotate(Vector3.forward, girador);
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (rebote == false)
        {
            direction = direction * (-1);
        }
        girador = girador * (-1);
        rebote = true;

    }
}
