/*
 * Drives an enemy that alternates short bursts of movement with pauses in which it turns toward
 * the player, and that explodes on touching the player. Start picks a random heading and a facing.
 * Each frame, Update then takes one branch in priority order: exploding, knockback from a hit,
 * movement, pause, and finally a reset. The reset rolls the next pause length and heading and
 * advances Jump, which selects the movement pattern. A Slash or Bullet hit costs the only health
 * point, so the first hit starts the Destroys sequence, and the object is destroyed once that
 * sequence ends. Touching the player shows the two child circles and calls Death 0.3 seconds
 * later.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class Araknoid : MonoBehaviour
{
    public bool EnemyActivated;
    private int HealthPoints;

    public SpriteRenderer Renderer;
    [HideInInspector] public bool finnishedAnim;

    public Quaternion RotacionBala;
    public Quaternion rotacion;
    public int HealthB;

    public int TotalListSprites;
    public int CurrentSprite = 0;
    [HideInInspector] public float MovementSpeedB;

    public float lapseBullets;
    public float BulletShooted;

    [HideInInspector] public GameObject Player;

    public float RangeClose;
    public float RangeFar;

    public float spriteCounterer;

    private Quaternion futureDirB;

    public Sprite[] Shoot;
    public Sprite[] Destroys;
    public Sprite[] LeftWalk;
    public Sprite[] RightWalk;

    private float damageCounter;
    private float shootCounter;
    private float ColateralCounter;
    private float RandomValue;
    private int multiplier;
    private int framespeed;
    private int multiplier2;
    private Rigidbody2D bodisitoB;

    private bool loop;
    public bool GoingRight;
    private bool GettingDamaged;


    public Sprite[] ListToUse;
    [HideInInspector] public bool SwapDir;

    public GameObject Boom;

    /// <summary>
    /// Vector from the enemy to the player. Only the homing, charge and pause branches refresh it,
    /// so the facing check in Update uses whatever value was refreshed last.
    /// </summary>
    private Vector3 rotatin;
    public SpriteRenderer circleext;
    private Quaternion futureDir;

    /// <summary>
    /// Selects the pattern of each movement burst. It starts at -2, each reset increments it, and
    /// the pause after the pattern at 3 sets it back to -2.
    /// </summary>
    private int Jump;
    private float randmz;
    private float MovementSpeedA;

    public Vector2 DamageDirecton;
    public Rigidbody2D Bodisito;

    public bool exploding;
    public bool Damaged;
    public bool destroying;

    /// <summary>
    /// Heading of the random straight-line bursts. Each component is ±2 or ±3 divided by
    /// distanceAdjuster. The vector is normalized before use, so only the ratio and signs matter,
    /// giving twelve possible headings at a fixed speed of 3.5.
    /// </summary>
    private float randomBreX;
    private float randomBreY;

    /// <summary>
    /// Phase timer in seconds: below 1 the enemy moves, from 1 up to randmz it pauses, and on
    /// reaching randmz a reset sets it back to 0.
    /// </summary>
    private float counterWalk;
    private float counterDamaged;
    private float sign;
    private float distanceAdjuster;
    public GameObject Cyrcle;
    public GameObject Mycircle;
    public GameObject ExteCyrcle;
    public GameObject ExteMycircle;

    private bool positive;

    void Start()
    {
        EnemyActivated = true;
        Renderer = GetComponent<SpriteRenderer>();

        finnishedAnim = false;

        CurrentSprite = 0;
        spriteCounterer = 0;
        framespeed = 5;

        destroying = false;
        rotacion = transform.rotation;

        counterWalk = 1.5f;

        Player = GameObject.FindGameObjectWithTag("Player");

        // counterWalk starts at 2 and randmz at 3, so the first Update calls land in the pause
        // branch for about one second before the first reset.
        counterWalk = 2;
        Jump = -2;

        counterDamaged = 0;
        distanceAdjuster = 12;

        Bodisito = GetComponent<Rigidbody2D>();
        MovementSpeedA = 3.5f;

        exploding = false;
        Damaged = false;
        HealthPoints = 1;

        // Both circles are created as children so they follow the enemy, and they stay hidden
        // until Exploding turns them on.
        Mycircle = Instantiate(Cyrcle, transform.position, transform.rotation);
        Mycircle.transform.position = transform.position;
        Mycircle.transform.parent = transform;
        ExteMycircle = Instantiate(ExteCyrcle, transform.position, transform.rotation);
        ExteMycircle.transform.position = transform.position;
        ExteMycircle.transform.parent = transform;
        Mycircle.SetActive(false);
        ExteMycircle.SetActive(false);


        randomBreX = UnityEngine.Random.Range(2, 4);
        SignAlea();
        if (!positive)
        {
            randomBreX *= -1;
        }

        randomBreX /= distanceAdjuster;

        randomBreY = UnityEngine.Random.Range(2, 4);
        SignAlea();
        if (!positive)
        {
            randomBreY *= -1;
        }

        randomBreY /= distanceAdjuster;

        randmz = 3;

        rotatin = Player.transform.position - transform.position;
        rotatin.z = 0;
        // GoingRight starts opposite to what Update will set for this side, so the first Update
        // sees a side change and calls PlayAnimation before UpdateAnimation reads ListToUse.
        if (rotatin.x < 0)
        {
            GoingRight = false;
        }
        else GoingRight = true;
    }


    void Update()
    {
        if (EnemyActivated == true)
        {
            if (!destroying)
            {
                framespeed = 5;

                // GoingRight only marks which side's animation is running, and it is set true
                // while the player is to the left. PlayAnimation therefore runs on the first frame
                // and then only when rotatin.x changes sign.
                if (rotatin.x < 0)
                {
                    if (!GoingRight)
                    {
                        transform.localScale = new(-2.5f, 2.5f, 2.5f);
                        PlayAnimation(RightWalk); /////////////TIP Cannvio dels flips
                        loop = true;
                    }

                    UpdateAnimation();
                    GoingRight = true;
                }
                else
                {
                    if (GoingRight)
                    {
                        transform.localScale = new(2.5f, 2.5f, 2.5f);
                        PlayAnimation(LeftWalk);
                        loop = true;
                    }

                    UpdateAnimation();
                    GoingRight = false;
                }

                // Exploding freezes the body while Mycircle grows by 0.02 per frame until the
                // scheduled Death runs.
                if (exploding)
                {
                    Mycircle.transform.localScale += new Vector3(0.02f, 0.02f, 0f);
                    Bodisito.velocity = new Vector2(0, 0);
                }
                else if (Damaged)
                {
                    // Knockback pushes the body at speed 8 along the direction taken at the hit,
                    // for just over 0.3 seconds, while counterWalk stays frozen.
                    counterDamaged += Time.deltaTime;
                    Bodisito.velocity = DamageDirecton * 8;

                    if (counterDamaged > 0.3f)
                    {
                        counterDamaged = 0;
                        Damaged = false;
                    }
                }
                else if (counterWalk < 1)
                {
                    // In C#, % keeps the sign of the left operand, so -1 % 2 is -1 and takes the
                    // homing branch. After the reset to -2, the bursts run -1 homing, 0 random
                    // line, 1 homing, 2 random line, 3 charge, then -1 again.
                    if (Jump < 3)
                    {
                        if (Jump % 2 == 0)
                        {
                            counterWalk += Time.deltaTime;
                            Bodisito.velocity = new Vector2(randomBreX, randomBreY).normalized * MovementSpeedA;
                        }
                        else
                        {
                            counterWalk += Time.deltaTime;
                            rotatin = Player.transform.position - transform.position;
                            rotatin.z = 0;
                            futureDir = Quaternion.LookRotation(Vector3.forward, rotatin.normalized);
                            // RotateTowards turns at most 2 degrees per call, which is per frame
                            // rather than per second. The body moves along the rotation's up axis,
                            // which LookRotation aims at the player.
                            rotacion = Quaternion.RotateTowards(rotacion, futureDir, 2f);
                            Bodisito.velocity = rotacion * Vector3.up * MovementSpeedA;
                        }
                    }
                    else
                    {
                        counterWalk += Time.deltaTime;
                        rotatin = Player.transform.position - transform.position;
                        rotatin.z = 0;


                        futureDir = Quaternion.LookRotation(Vector3.forward, rotatin.normalized);
                        rotacion = Quaternion.RotateTowards(rotacion, futureDir, 1);
                        // Charge at Jump 3 moves at double speed, 7, while turning only 1 degree
                        // per frame.
                        Bodisito.velocity = rotacion * Vector3.up * (MovementSpeedA * 2f);
                    }
                }
                else if (counterWalk < randmz)
                {
                    // The body stops and rotacion keeps turning 3 degrees per frame, so the next
                    // homing burst starts already aimed. The sprite is set after UpdateAnimation,
                    // so the first walk frame is what remains on screen.
                    Renderer.sprite = RightWalk[0];
                    Bodisito.velocity = Vector2.zero;
                    counterWalk += Time.deltaTime;
                    rotatin = Player.transform.position - transform.position;
                    rotatin.z = 0;
                    futureDir = Quaternion.LookRotation(Vector3.forward, rotatin.normalized);
                    rotacion = Quaternion.RotateTowards(rotacion, futureDir, 3);
                    // Setting Jump to -2 during the pause that follows the charge means the next
                    // reset's increment restarts the cycle at -1.
                    if (Jump >= 3)
                    {
                        Jump = -2;
                    }
                }
                else
                {
                    counterWalk = 0;
                    // Range(11, 35) on ints gives 11 to 34, so randmz is 1.1 to 3.4. The next
                    // pause therefore lasts 0.1 to 2.4 seconds after the one-second burst.
                    randmz = UnityEngine.Random.Range(11, 35);
                    randmz /= 10;
                    randomBreX = UnityEngine.Random.Range(2, 4);
                    SignAlea();
                    if (!positive)
                    {
                        randomBreX *= -1;
                    }

                    randomBreX /= distanceAdjuster;
                    randomBreY = UnityEngine.Random.Range(2, 4);
                    SignAlea();
                    if (!positive)
                    {
                        randomBreY *= -1;
                    }

                    randomBreY /= distanceAdjuster;

                    Jump++;
                }
            }
            else
            {
                // While destroying, only the non-looping Destroys sequence advances. The object is
                // removed as soon as UpdateAnimation reports that its last sprite was reached.
                UpdateAnimation();
                if (finnishedAnim)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }

    public void PlayAnimation(Sprite[] sprites)
    {
        ListToUse = sprites;
        spriteCounterer = 0;

        TotalListSprites = ListToUse.Length;

        CurrentSprite = 0;
    }

    public void UpdateAnimation()
    {
        // Nothing advances while the player's GamePaused is set.
        if (Player.GetComponent<PlayerScript>().GamePaused == false)
        {
            // The counter is stepped and checked twice per call. With framespeed 5, the sprite
            // changes at counts 5, 10, 15 and 20, which fall on calls 3, 5, 8 and 10, so holds
            // alternate between 3 and 2 Update calls.
            spriteCounterer++;
            if (spriteCounterer % framespeed == 0)
            {
                Renderer.sprite = ListToUse[CurrentSprite];
                CurrentSprite++;


                // CurrentSprite has already been advanced, so a multiple of the list length means
                // the last sprite was just shown. A looping list restarts; a non-looping one sets
                // finnishedAnim, which only Start clears.
                if (CurrentSprite % TotalListSprites == 0)
                {
                    if (loop)
                    {
                        CurrentSprite = 0;
                    }
                    else
                    {
                        finnishedAnim = true;
                        CurrentSprite = 0;
                    }
                }
            }

            spriteCounterer++;
            if (spriteCounterer % framespeed == 0)
            {
                Renderer.sprite = ListToUse[CurrentSprite];
                CurrentSprite++;


                if (CurrentSprite % TotalListSprites == 0)
                {
                    if (loop)
                    {
                        CurrentSprite = 0;
                    }
                    else
                    {
                        finnishedAnim = true;
                        CurrentSprite = 0;
                    }
                }
            }
        }
    }


    void FindPlayer()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Shows both child circles and schedules Death by name 0.3 seconds later. Death spawns Boom
    /// with Boom's own rotation and destroys the enemy.
    /// </summary>
    public void Exploding()
    {
        Mycircle.SetActive(true);
        ExteMycircle.SetActive(true);
        Invoke("Death", 0.3f);
    }

    /// <summary>
    /// With one health point, the first call starts the non-looping Destroys sequence. Health stays
    /// at or below zero, so any later call restarts that sequence from its first sprite.
    /// </summary>
    public void GetDamaged()
    {
        HealthPoints--;
        if (HealthPoints <= 0)
        {
            PlayAnimation(Destroys);
            loop = false;
            destroying = true;
        }
    }

    public void Death()
    {
        Instantiate(Boom, transform.position, Boom.transform.rotation);
        Destroy(this.gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Hits are ignored once exploding. The knockback direction comes from the player's
        // Octvector, normalized, rather than from the contact.
        if ((collision.gameObject.tag == "Slash" || collision.gameObject.tag == "Bullet") && !exploding)
        {
            GetDamaged();
            DamageDirecton = Player.GetComponent<PlayerScript>().Octvector.normalized;
            Damaged = true;
        }

        // The exploding guard keeps a second contact from scheduling Death again.
        if (collision.gameObject.tag == "Player" && !exploding)
        {
            Bodisito.velocity = new Vector2(0, 0);
            Exploding();
            exploding = true;
        }
    }

    /// <summary>
    /// Range(0, 2) on ints returns 0 or 1, so positive is an even coin flip. Start and the reset
    /// read it right after each call.
    /// </summary>
    public void SignAlea()
    {
        sign = UnityEngine.Random.Range(0, 2);
        if (sign == 0)
        {
            positive = true;
        }
        else
        {
            positive = false;
        }
    }
}
