/*
 * Counts Slash hits on a battery, but only while the Angel's AngelS component reports the "Throne"
 * state and has not yet had a battery destroyed this phase. The fifth counted hit calls
 * AngelS.BatteryDestroyed, swaps the sprite, enlarges the object and hides two companion objects
 * found by name. Each earlier hit makes Update blink the sprite red.
 */
using UnityEngine;

public class Batteries : MonoBehaviour
{
    public int LifePoints;
    public GameObject Angel;
    public Sprite BatteryDestroyedSprite;
    public bool ThisBatteryDestroyed;

    public bool Reddet;
    private float RedTime;
    private float RedTimeLimit;
    public int RedBlinks;

    void Start()
    {
        LifePoints = 5;
        ThisBatteryDestroyed = false;

        Reddet = false;
        RedTime = 0;
        RedTimeLimit = 0.1f;
        RedBlinks = 2;

    }


    void Update()
    {
        if (Reddet)
        {
            RedTime += Time.deltaTime;
            if(RedTime >= RedTimeLimit)
            {
                gameObject.GetComponent<SpriteRenderer>().color = new Color(20, 0, 0, 1);
                // Each blink is 0.1 s unchanged, 0.1 s red, then back to white. RedBlinks starts
                // at 2 and is left at 1 after stopping, so the first hit gives one red flash and
                // later hits give two: 1 becomes 2, then the check at 2 stops the blinking and the
                // increment leaves it at 1.
                if (RedTime >= RedTimeLimit*2)
                {
                    gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                    if(RedBlinks >= 2)
                    {
                        Debug.Log("Canvi de color a natural");
                        RedBlinks = 0;
                        Reddet = false;
                    }

                    RedBlinks++;
                    RedTime = 0;
                }
            }

        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Slash" && Angel.GetComponent<AngelS>().AngelState == "Throne" && !Angel.GetComponent<AngelS>().batteryDestroyedthisPhase)
        {
            LifePoints--;

            if(ThisBatteryDestroyed == false)
            {
                Reddet = true;
            }

            // LifePoints keeps falling after destruction, but ThisBatteryDestroyed lets
            // BatteryDestroyed, the sprite swap and the hiding happen only once.
            if(LifePoints <= 0 && ThisBatteryDestroyed == false)
            {
                Debug.Log("Batteria destr");
                Angel.GetComponent<AngelS>().BatteryDestroyed();
                gameObject.GetComponent<SpriteRenderer>().sprite = BatteryDestroyedSprite;
                gameObject.transform.localScale += new Vector3(0.15f, 0.15f, 0.3f);
                ThisBatteryDestroyed = true;

                if (gameObject.name == "BatteryLeft")
                {
                    GameObject.Find("BatteryLeftU").GetComponent<SpriteRenderer>().enabled = false;
                    GameObject.Find("BatteryLeftCell").GetComponent<SpriteRenderer>().enabled = false;
                }

                if (gameObject.name == "BatteryRight")
                {
                    GameObject.Find("BatteryRightU").GetComponent<SpriteRenderer>().enabled = false;
                    GameObject.Find("BatteryRightCell").GetComponent<SpriteRenderer>().enabled = false;
                }
            }

        }
    }
}
