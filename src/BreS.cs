/*
 * Drives a floating companion sprite that trails the player, animates and mirrors toward the
 * mouse, and spawns bullets aimed at the mouse. Each unpaused Update measures the vector to the
 * mouse and picks one of eight sprite lists (idle or shot) by its larger axis and that axis's
 * sign. It then advances the frame counter, bobs the object up and down and eases it toward the
 * player. MoveBreTo switches the easing target to a given point, and the companion returns to
 * trailing the player once it is within 0.5 units of that point. ShootBre spawns the bullet prefab
 * rotated so that its local up faces the mouse.
 */
using UnityEngine;
using DG.Tweening;

public class BreS : MonoBehaviour {
    //Apariencia
    public SpriteRenderer Renderer;

    /// <summary>
    /// Only UpdateAnimation sets this true, when a non-looping list has shown its last sprite; the
    /// shooting branch of Update waits for it.
    /// </summary>
    public bool finnishedAnim;
    public bool GoingRight;
    //Control animaciones
    public int TotalListSprites;
    public int CurrentSprite;
    /// <summary>
    /// Number of UpdateAnimation calls per sprite change; at 5, a 4-sprite list takes 20 frames per
    /// cycle.
    /// </summary>
    public int framespeed;
    public int spriteCounterer;

    public Sprite[] LeftBre;
    public Sprite[] RightBre;
    public Sprite[] UpBre;
    public Sprite[] DownBre;

    public Sprite[] LeftShot;
    public Sprite[] RightShot;
    public Sprite[] UpShot;
    public Sprite[] DownShot;

    public Sprite[] ListToUse;

    public bool loop;

    public bool locked;

    public GameObject Player;
    public GameObject Bullet;

    public Vector3 BreVector;

    public bool released;

    public bool shooting;
    bool bouncing;

    float randomBreX;
    float randomBreY;
    float distanceAdjuster;
    float distanceBulliedX;
    float distanceBulliedY;
    float VelocityBreatoria;
    Vector2 inertia;
    float radius;
    /// <summary>
    /// Holds 0 or 1 from Random.Range(0, 2); SignAlea turns it into the positive flag.
    /// </summary>
    float sign; //si es negativo o positivo, 0 positivo, 1 negativo

    bool positive;

    bool movingToBool;
    bool arrivedToDestination;

    Vector3 Destination;

    float velocityMovTo;

    float floatup;
    float floatupLimit;
    float floatupIntensity;
    bool floatupBool;

	void Start () {
        Player = GameObject.FindGameObjectWithTag("Player");
        //Animations
        finnishedAnim = false;
        loop = true;
        CurrentSprite = 0;
        TotalListSprites = 0;
        framespeed = 5;
        spriteCounterer = 0;

        GoingRight = true;

        //Apariencia
        Renderer = GetComponent<SpriteRenderer>();

        shooting = false;

        bouncing = true;

        //Movimiento    
        distanceAdjuster = 15;

        released = false;
        inertia = Vector2.zero;
        // The int overload of Random.Range excludes its upper bound, so this is 2 or 3; after the
        // sign flip and the division by 15 the component is ±0.133 or ±0.2.
        randomBreX = Random.Range(2, 4);
        SignAlea();
        radius = .5f;
        if (!positive)
        {
            randomBreX *= -1;
        }
        randomBreX /= distanceAdjuster;
        inertia.x += randomBreX;

        randomBreY = Random.Range(2, 4);
        SignAlea();
        if (!positive)
        {
            randomBreY *= -1;
        }
        randomBreY /= distanceAdjuster;
        inertia.y += randomBreY;
        VelocityBreatoria = 2;

        floatup = 0;
        floatupLimit = .3f;
        floatupIntensity = .01f;
        floatupBool = false;

        movingToBool = false;
        velocityMovTo = .02f;
        arrivedToDestination = true;

        // PlayAnimation fills ListToUse and TotalListSprites, which UpdateAnimation indexes and
        // divides by on every frame.
        PlayAnimation(RightBre);
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        
    }

    private void Update()
    {
        // Everything below, including the animation counter and all movement, stops while
        // PlayerScript reports the game paused.
        if (!Player.GetComponent<PlayerScript>().GamePaused)
        {
            // Z is forced to 0 so the companion stays on the gameplay plane before the mouse
            // vector is measured from it.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            BreVectorS();

            if (shooting)
            {
                // The larger absolute component picks the axis, and a tie picks the vertical
                // lists. Example: a mouse offset of (2, -3) gives |2| < |3| with y < 0, so
                // DownShot.
                if (Mathf.Abs(BreVector.x) > Mathf.Abs(BreVector.y))
                {
                    if (BreVector.x > 0)
                    {
                        // Arrays are compared by reference, so PlayAnimation runs only when the
                        // list changes; calling it every frame would reset CurrentSprite and hold
                        // the first sprite.
                        if (ListToUse != RightShot)
                        {
                            PlayAnimation(RightShot);
                        }
                    }
                    else
                    {
                        if (ListToUse != LeftShot)
                        {
                            PlayAnimation(LeftShot);
                        }
                    }
                }
                else
                {
                    if (BreVector.y > 0)
                    {
                        if (ListToUse != UpShot)
                        {
                            PlayAnimation(UpShot);
                        }
                    }
                    else
                    {
                        if (ListToUse != DownShot)
                        {
                            PlayAnimation(DownShot);
                        }
                    }
                }
                if (finnishedAnim)
                {
                    shooting = false;
                }
            }
            else
            {
                // Restores the idle frame rate in case anything changed it.
                if (framespeed != 5)
                {
                    framespeed = 5;
                }

                if (Mathf.Abs(BreVector.x) > Mathf.Abs(BreVector.y))
                {
                    if (BreVector.x > 0)
                    {
                        if (ListToUse != RightBre)
                        {
                            PlayAnimation(RightBre);
                        }
                    }
                    else
                    {
                        if (ListToUse != LeftBre)
                        {
                            PlayAnimation(LeftBre);
                        }
                    }
                }
                else
                {
                    if (BreVector.y > 0)
                    {
                        if (ListToUse != UpBre)
                        {
                            PlayAnimation(UpBre);
                        }
                    }
                    else
                    {
                        if (ListToUse != DownBre)
                        {
                            PlayAnimation(DownBre);
                        }
                    }
                }
            }

            UpdateAnimation();

            // The sign of the scale mirrors the sprite horizontally: positive when the mouse is to
            // the left, negative otherwise. GoingRight only keeps the scale from being reassigned
            // every frame.
            if (BreVector.x < 0)
            {
                if (!GoingRight)
                    transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                GoingRight = true;
            }
            else
            {
                if (GoingRight)
                    transform.localScale = new Vector3(-1.5f, 1.5f, 1.5f);
                GoingRight = false;
            }

            // The bob direction flips after every 0.3 s of unpaused time, and each frame moves
            // 0.01 units in the current direction.
            floatup += Time.deltaTime;

            if(floatup >= floatupLimit)
            {
                FlyUpSwitcher();
                floatup = 0;
            }

            if (floatupBool)
            {
                transform.position += Vector3.up * floatupIntensity;
            }else if (!floatupBool)
            {
                transform.position += Vector3.down * floatupIntensity;
            }



            if (arrivedToDestination)
            {
                // The step is the offset scaled by its own length times 0.02, so the pull grows
                // with the square of the distance and is applied per frame rather than per second.
                // At 5 units away the companion moves 0.5 units, 10% of the gap; at 1 unit it
                // moves 0.02.
                transform.position += (Player.transform.position - transform.position) * ((Player.transform.position - transform.position).magnitude * velocityMovTo);
            }
        
            // While heading to Destination the player-follow above is skipped, because
            // arrivedToDestination is false. After arrival the follow resumes, and movingToBool
            // stays set until the companion is within 0.5 units of the player, when bouncing is
            // restored.
            if (movingToBool)
            {
                if (!arrivedToDestination)
                {
                    transform.position += (Destination - transform.position) * ((Destination - transform.position).magnitude * velocityMovTo);
                    if ((Destination - transform.position).magnitude <= .5f)
                    {
                        arrivedToDestination = true;
                        released = false;
                    }
                }

                if (arrivedToDestination)
                {
                    if ((Player.transform.position - transform.position).magnitude <= .5f)
                    {
                        bouncing = true;
                        movingToBool = false;
                    }
                }
            }
        }
    }

    public void FlyUpSwitcher()
    {
        if (floatupBool)
        {
            floatupBool = false;
        }else if (!floatupBool)
        {
            floatupBool = true;
        }

    }

    public void SignAlea()
    {
        sign = Random.Range(0, 2);
        if (sign == 0)
        {
            positive = true;
        }
        else
        {
            positive = false;
        }
    }

    public void BreVectorS()
    {
        // Not normalized, so its length is the mouse distance; Update uses only the signs and
        // relative sizes of its components.
        BreVector = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - this.transform.position);
        BreVector.z = 0;
    }

    public void ShootBre()
    {
        // Normalized after z is flattened, so that the bullet always spawns 1.5 units from the
        // companion toward the mouse.
        BreVector = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - this.transform.position);
        BreVector.z = 0;
        BreVector = BreVector.normalized;
        // LookRotation with forward fixed to Vector3.forward points the new object's local up
        // along BreVector.
        Instantiate(Bullet, this.transform.position + BreVector * 1.5f  , Quaternion.LookRotation(Vector3.forward, BreVector));
    }

    public void PlayAnimation(Sprite[] sprites)
    {
        // Resets the counters so the new list starts from its first sprite, and clears
        // finnishedAnim so that a non-looping list can signal completion again.
        ListToUse = sprites;
        spriteCounterer = 0;
        TotalListSprites = ListToUse.Length;
        CurrentSprite = 0;
        finnishedAnim = false;
    }

    public void UpdateAnimation() // Attach it to a function called once per frames (on update for example)
    {

        spriteCounterer++;

        // The sprite changes only on every framespeed-th call.
        if (spriteCounterer % framespeed == 0) // if the counter of frames can be divided exactly by a speed then do something
        { 
            Debug.LogWarning(CurrentSprite);
            Renderer.sprite = ListToUse[CurrentSprite]; // change the sprite
            CurrentSprite++; // add 1 to the next sprite
            // After the last index is shown, CurrentSprite equals the list length, so the modulo
            // is 0 and the index wraps. Example: with 4 sprites the order is 0, 1, 2, 3, then 0
            // again.
            if (CurrentSprite % TotalListSprites == 0) // if it reachs the limit, starts over
            {
                if (loop)
                {
                    CurrentSprite = 0; // start over
                }
                else
                {
                    finnishedAnim = true;
                    CurrentSprite = 0;
                }
            }
        }
    }

    public void MoveBreTo(Vector3 newDestination)
    {
        // Clearing arrivedToDestination turns off the player-follow in Update and turns on the
        // eased move toward Destination.
        arrivedToDestination = false;
        bouncing = false;
        movingToBool = true;
        // Z is flattened so that the 0.5-unit arrival check is measured in the plane and can be
        // met.
        newDestination.z = 0;
        Destination = newDestination;
    }
}
