/*
 * Drives a top-down player character each frame. Update reads keyboard and mouse, may pick a new
 * State, and then a switch on PlayerState sets the Rigidbody2D velocity and advances a
 * sprite-array animation. PlayAnimation chooses the array and UpdateAnimation steps through it,
 * setting finnishedAnim when a non-looping array ends; the Dashing and Senialing states use that
 * flag to return to Moving. ChangeState resets the shared timers and decides whether animations
 * loop, and it will not leave GettingDamaged until that state's own timer clears the flag.
 * Collisions tagged Explosion or Bullet start the damage state and subtract HealthPoints; reaching
 * zero calls Reset, which puts everything back at the CheckPoint object, while the Bre object's
 * BreS component is shot, sent to the Mouse object and used as the teleport target.
 */
using System;
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public SpriteRenderer Renderer;

    //Array de sprites
    public bool finnishedAnim;
    /// <summary>
    /// Cleared at the start of each Update and set once a walk animation has been started in that
    /// frame.
    /// </summary>
    public bool useD;
    /// <summary>
    /// Keeps the Dashing state to one CortarAdelante call per attack, because CurrentSprite stays
    /// at 1 for several frames.
    /// </summary>
    public bool cut;
    public Sprite Aostiau;
    public Sprite[] LeftWalk;
    public Sprite[] RightWalk;
    public Sprite[] UpWalk;
    public Sprite[] DownWalk;
    public Sprite[] MovementSprites;
    public Sprite[] Iddle;
    public Sprite[] LeftDash;
    public Sprite[] RightDash;
    public Sprite[] UpDash;
    public Sprite[] DownDash;
    public Sprite[] LeftAttack;
    public Sprite[] RightAttack;
    public Sprite[] UpAttack;
    public Sprite[] DownAttack;
    public Sprite[] LeftBre;
    public Sprite[] RightBre;
    public Sprite[] UpBre;
    public Sprite[] DownBre;
    /// <summary>
    /// The array UpdateAnimation draws from; Update compares it by reference with the walk and idle
    /// arrays, so an animation restarts only when the array actually changes.
    /// </summary>
    public Sprite[] ListToUse;

    //Animation Refences
    private bool loop;
    private bool locked;
    /// <summary>
    /// Counts UpdateAnimation calls since the last PlayAnimation or ChangeState; a new sprite is
    /// shown each time it reaches a multiple of framespeed.
    /// </summary>
    public float spriteCounterer;
    public float HealthPoints;
    private int TotalListSprites;
    private int CurrentSprite;
    /// <summary>
    /// Update calls per sprite step, so at 60 frames per second a value of 6 shows ten sprites per
    /// second.
    /// </summary>
    public int framespeed;
    public GameObject Bre;
    public GameObject Mouse;
    public bool GamePaused;
    public bool BlockMovement;
    ParticleSystem Rayos;

    /// <summary>
    /// Starts at 6, drops by one per LeftShift shot, and is refilled only by Start and Reset.
    /// </summary>
    private int ammo;

    //Movement References
    public Rigidbody2D Body;
    /// <summary>
    /// Speed factor of the long dash, raised and lowered by one step per frame inside the
    /// LongDashing case.
    /// </summary>
    private int dashMultiplier;
    public Vector2 MoveSpeed;
    public Vector2 DashDirection;
    public Vector2 DamagedDir;
    public Vector2 TpDir;
    /// <summary>
    /// Number of movement keys held this frame, counted by MovimientoRecogido; 0 selects idle, and
    /// 2 or more normalizes MoveSpeed.
    /// </summary>
    private int inclinadez;
    private GameObject katana;
    public Vector3 rotatin;
    public Vector3 Octvector;
    public Vector3 NotmalizedOctvector;
    private Quaternion futureDir;
    /// <summary>
    /// Seconds spent in the current dash; ChangeState zeroes it, along with the damage and teleport
    /// timers.
    /// </summary>
    private float DashCounter;
    private float DamageCounter;
    private float TeleportCounter;
    private float dashDeltaTImReduced;
    private float dashDeltaTImReducedLimit;
    private float DashCooldown;
    private float DamageCooldown;
    private float TeleportSendCooldown;
    private TrailRenderer Tracer;
    public GameObject Sword;

    //StateImplementation
    public State PlayerState;  
    private bool Moving;
    private bool Dashing;
    private bool LongDashing;
    /// <summary>
    /// While true, ChangeState leaves PlayerState untouched, so input and collisions cannot
    /// interrupt the damage state.
    /// </summary>
    private bool GettingDamaged;
    private bool Teleporting;
    private bool Senialing;
    /// <summary>
    /// False only when movement input was added in the previous frame, which tells the next Update
    /// to clear MoveSpeed before summing keys again.
    /// </summary>
    private bool Deecelerte;
    public enum State
    {
        Moving,
        Dashing,
        LongDashing,
        GettingDamaged,
        Teleporting,
        Senialing,
        Attacking
    }

    /// <summary>
    /// Marks that the snap onto Bre has already happened, so MoveToBre runs once per teleport.
    /// </summary>
    bool tpdone;

    /// <summary>
    /// PlayAnimation is called before Renderer is fetched; this works because PlayAnimation only
    /// stores the array and resets counters, and drawing waits for UpdateAnimation.
    /// </summary>
    void Start()
    {
        GamePaused = false;
        BlockMovement = false;
        spriteCounterer = 0;
        framespeed = 5;
        loop = true;
        useD = false;
        PlayAnimation(RightWalk);
        tpdone = false;
        Renderer = GetComponent<SpriteRenderer>();
        Rayos = GetComponent<ParticleSystem>();

        //Teleport References
        TeleportCounter = 0;
        //TypesInicializator
        loop = true;
        Teleporting = false;
        finnishedAnim = false;
        //TPreferences
        ammo = 6;
        DashCooldown = 0;
        DamageCooldown = 0;
        TeleportSendCooldown = 0;
        MoveSpeed = new Vector2(0,0);
        TpDir = Vector2.zero;

        //Physics References
        DashCounter = 0;
        Body = GetComponent<Rigidbody2D>();

        //Auxiliar References
        inclinadez = 0;
        Moving = true;
        cut = false;

        Dashing = false;
        Tracer = GetComponent<TrailRenderer>();
        Tracer.enabled = false;
        GettingDamaged = false;

        dashDeltaTImReduced = 0;
        dashDeltaTImReducedLimit = 0.4f;

        // Enters Moving, which also makes animations loop.
        ChangeState(PlayerScript.State.Moving);
        dashMultiplier = 0;
        HealthPoints = 15;
    }

    /// <summary>
    /// Input is handled first and may switch PlayerState; only then does the switch at the end run
    /// the current state's behaviour, so a state entered this frame already acts in this frame.
    /// </summary>
    void Update()
    {
        // Escape toggles Time.timeScale between 0 and 1; Update keeps running while paused, and
        // only UpdateAnimation checks GamePaused.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GamePaused == false)
            {
                Time.timeScale = 0;
                GamePaused = true;
            }
            else if (GamePaused == true)
            {
                Time.timeScale = 1;
                GamePaused = false;
            }
        }
        // MoveSpeed is cleared only when the previous frame added input and no damage is running;
        // otherwise it keeps its value, which SceneGeneralControl reads for parallax.
        if (!Deecelerte && !GettingDamaged)
        {
            MoveSpeed = new Vector2 (0, 0);
        }
        // Offset from the player to the cursor in world space with z removed. The raw offset picks
        // the facing of attacks and signals, and its normalized copy Octvector gives the dash and
        // sword directions.
        NotmalizedOctvector = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        NotmalizedOctvector.z = 0;
        Octvector = NotmalizedOctvector.normalized;
        Octvector.z = 0;
        Deecelerte = true;
        inclinadez = 0;

        useD = false;
        //Recolocalizador de sprite.
        if (PlayerState == State.Moving && !BlockMovement)
        {
            // Each held key adds its unit vector, so opposite keys cancel: A and D together give
            // (0, 0) with inclinadez 2.
            if (Input.GetKey(KeyCode.A))
            {
                MovimientoRecogido(new Vector2(-1, 0));
            }
            if (Input.GetKey(KeyCode.D))
            {
                MovimientoRecogido(new Vector2(1, 0));
                Debug.LogWarning(useD);
            }
            if (Input.GetKey(KeyCode.S))
            {
                MovimientoRecogido(new Vector2(0, -1));
            }
            if (Input.GetKey(KeyCode.W))
            {
                MovimientoRecogido(new Vector2(0, 1));
            }
            // The animation is chosen by an else-if chain, so with several keys held the first of
            // A, D, S, W wins; A and W together play LeftWalk.
            if (Input.GetKey(KeyCode.A))
            {
                if (ListToUse != LeftWalk && !useD)
                {
                    PlayAnimation(LeftWalk);
                    useD = true;
                }
            }
            else if (Input.GetKey(KeyCode.D))
            {
                if (ListToUse != RightWalk && !useD)
                {
                    PlayAnimation(RightWalk);
                    useD = true;
                }
            }
            else if (Input.GetKey(KeyCode.S))
            {
                if (ListToUse != DownWalk && !useD)
                {
                    PlayAnimation(DownWalk);
                    useD = true;
                }
            }
            else if (Input.GetKey(KeyCode.W))
            {
                if (ListToUse != UpWalk && !useD)
                {
                    PlayAnimation(UpWalk);
                    useD = true;
                }
            }
        }
        // With no key held, the idle array starts at framespeed 3, and on the following idle
        // frames framespeed becomes 6. Walking then keeps 6, because a single key leaves
        // framespeed untouched.
        if (inclinadez < 2)
        {
            if (inclinadez == 0)
            {
                if (ListToUse != Iddle && PlayerState == State.Moving)
                {
                    framespeed = 3;
                    PlayAnimation(Iddle);
                }
                else
                {
                    framespeed = 6;
                }

            }
        }
        else
        {
            // Two or more keys: A and W give (-1, 1), normalized to about (-0.71, 0.71), so
            // diagonal speed matches straight speed.
            MoveSpeed = MoveSpeed.normalized;
        }

        //Atacar
        if (Input.GetButtonDown("Fire1") && PlayerState == State.Moving)
        {
            if (Mathf.Abs(NotmalizedOctvector.x) > Mathf.Abs(NotmalizedOctvector.y))
            {
                if (NotmalizedOctvector.x > 0)
                {
                    PlayAnimation(RightAttack);

                }
                else
                {

                    PlayAnimation(LeftAttack);
                }
            }
            else
            {
                if (NotmalizedOctvector.y > 0)
                {

                    PlayAnimation(UpAttack);
                }
                else
                {

                    PlayAnimation(DownAttack);
                }
            }
            // ChangeState runs after PlayAnimation and sets loop to false, so the attack plays
            // once and its end returns the player to Moving.
            ChangeState(State.Dashing);
            cut = false;
            DashDirection = Octvector.normalized;
        }

        //Parameters To Users
        if (Input.GetKeyDown(KeyCode.P))
        {
            // Requires a scene object named CheckPoint; GameObject.Find returns null otherwise,
            // and the property access throws.
            transform.position = GameObject.Find("CheckPoint").transform.position;
        }
        // A shot is refused while BreS still reports shooting, and each shot costs one ammo.
        if (Input.GetKeyDown(KeyCode.LeftShift) && PlayerState == State.Moving && ammo>0 && !Bre.GetComponent<BreS>().shooting)
        {
            Bre.GetComponent<BreS>().ShootBre();
            Bre.GetComponent<BreS>().shooting = true;
            Bre.GetComponent<BreS>().loop = false;
            Bre.GetComponent<BreS>().framespeed = 3;
            ammo = ammo - 1;
        }
        // Q has priority over E: E is checked only when Q is not held, and it needs Bre to be
        // released already.
        if (Input.GetKey(KeyCode.Q) && PlayerState == State.Moving)
        {
            if (!Bre.GetComponent<BreS>().released)
            {


                if (Mathf.Abs(NotmalizedOctvector.x) > Mathf.Abs(NotmalizedOctvector.y))
                {
                    if (NotmalizedOctvector.x > 0)
                    {
                        PlayAnimation(RightBre);
                    }
                    else
                    {
                        PlayAnimation(LeftBre);
                    }
                }
                else
                {
                    if (NotmalizedOctvector.y > 0)
                    {
                        PlayAnimation(UpBre);
                    }
                    else
                    {
                        PlayAnimation(DownBre);
                    }
                }
                // The player stops in place while Senialing; the animation does not loop and hands
                // back to Moving when it ends.
                ChangeState(State.Senialing);
                loop = false;
                Body.velocity = Vector2.zero;
            }
        }
        else if (Input.GetKey(KeyCode.E) && PlayerState == State.Moving && Bre.GetComponent<BreS>().released == true)
        {
            ChangeState(State.Teleporting);
            tpdone = false;
        }

        // Fire2 starts the long dash toward the cursor, reusing the walk arrays for facing; the
        // trail is cleared as it is enabled so no old segment is drawn.
        if (Input.GetButtonDown("Fire2") && PlayerState == State.Moving)
        {
            Tracer.enabled = true;
            Tracer.Clear();
            DashDirection = Octvector.normalized;

            if (Mathf.Abs(NotmalizedOctvector.x) > Mathf.Abs(NotmalizedOctvector.y))
            {
                if (NotmalizedOctvector.x > 0)
                {
                    PlayAnimation(RightWalk);

                }
                else
                {

                    PlayAnimation(LeftWalk);
                }
            }
            else
            {
                if (NotmalizedOctvector.y > 0)
                {

                    PlayAnimation(UpWalk);
                }
                else
                {

                    PlayAnimation(DownWalk);
                }
            }
            ChangeState(State.LongDashing);
        }

        switch (PlayerState)
        {

            case State.Moving:
                // MoveSpeed has length 0 or 1 here, so walking speed is at most 5 units per
                // second.
                Body.velocity = MoveSpeed * 5;
                UpdateAnimation();

                break;

            case State.Dashing:
                UpdateAnimation();
                // CurrentSprite becomes 1 right after the first attack sprite is shown, so the
                // sword spawns on the second animation step.
                if (CurrentSprite == 1 && cut == false)
                {
                    cut = true;
                    CortarAdelante();
                }
                // The end check runs before the velocity lines, so the frame that returns to
                // Moving still gets a dash velocity; Moving overwrites it on the next frame.
                if (finnishedAnim)
                {
                    cut = false;
                    DashCounter = 0;
                    ChangeState(State.Moving);
                }
                DashCounter += Time.deltaTime;
                Body.velocity = DashDirection * 6;
                // Lunges at 6 units per second for the first 0.08 s, then at 3 until the animation
                // ends.
                if (DashCounter > 0.08f)
                {
                    Body.velocity = DashDirection * 3;
                }


                break;

            // Changes are per frame, so the profile depends on frame rate. At about 60 fps the
            // multiplier goes 20, 40 while under 0.04 s, holds 40 until 0.08 s, then drops to 30,
            // 20, 10, and the dash ends on the first frame past 0.12 s.
            case State.LongDashing:
                DashCounter += Time.deltaTime;
                UpdateAnimation();

                if (DashCounter > 0.12f)
                {
                    DashCounter = 0;
                    ChangeState(State.Moving);
                    dashMultiplier = 0;
                    Tracer.enabled = false;
                }
                else if (DashCounter > 0.08f)
                {
                    dashMultiplier -= 10;
                    Body.velocity = DashDirection * dashMultiplier;
                }
                else if (DashCounter > 0.04f)
                {
                    Body.velocity = DashDirection * dashMultiplier;
                }
                else
                {
                    dashMultiplier += 20;
                    Body.velocity = DashDirection * dashMultiplier;
                }
                break;

            case State.Senialing:
                UpdateAnimation();
                Debug.LogWarning(ListToUse.Length);

                // CurrentSprite stays at 4 for framespeed frames, so MoveBreTo is called on each
                // of those frames with the current Mouse position.
                if (CurrentSprite == 4)
                {
                    tpdone = false;
                    Bre.GetComponent<BreS>().released = true;
                    Bre.GetComponent<BreS>().MoveBreTo(Mouse.transform.position);
                }


                if (finnishedAnim)
                {
                    ChangeState(State.Moving);
                }
                break;
            
            case State.Teleporting:
                // A zero TpDir means no direction yet. It is computed once per teleport as a
                // vector of length 8 toward Bre, and stays zero if Bre sits exactly on the player.
                if (TpDir == Vector2.zero)
                {
                    TpDir = (Bre.transform.position - transform.position).normalized *8 ;

                }
                TeleportCounter += Time.deltaTime;

                Body.velocity = TpDir;
                // Travels toward Bre for 0.15 s and snaps onto it once. The same velocity is kept
                // until 0.25 s, then the player returns to Moving and TpDir is cleared for the
                // next teleport.
                if (TeleportCounter > 0.15f)
                {
                    if (tpdone == false)
                    {
                        MoveSpeed = Vector2.zero;
                        tpdone = true;
                        MoveToBre();
                    }
                    else
                    {
                        if (TeleportCounter < 0.25) { }
                        else
                        {


                            TeleportCounter = 0;
                            ChangeState(State.Moving);
                            TpDir = Vector2.zero;
                            tpdone = false;
                        }
                    }
                }
                break;
            
            // Shows the Aostiau sprite with a tint and pushes the body along DamagedDir for 0.15
            // s.
            case State.GettingDamaged:
                DamageCounter += Time.deltaTime;
                Renderer.sprite = Aostiau;
                Renderer.color = new Color(0.7f, 0.5f, 1.0f);
                Body.velocity = DamagedDir;
                if (DamageCounter > 0.15f)
                {
                    Renderer.color = new Color(1.0f, 1.0f, 1.0f);
                    // ChangeState flipped the x scale on entry when DamagedDir.x was positive;
                    // flipping it again here restores the original facing.
                    if (DamagedDir.x > 0)
                    {
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    }
                    DamageCounter = 0;
                    DashCounter = 0;
                    dashMultiplier = 0;
                    // GettingDamaged must be cleared before ChangeState, which otherwise ignores
                    // the switch back to Moving.
                    GettingDamaged = false;
                    ChangeState(State.Moving);
                    MoveSpeed = Vector2.zero;
                }
                break;
        }
    }

    public void MoveToBre()
    {
        // Moves the transform directly rather than through the Rigidbody2D.
        transform.position = Bre.transform.position;
    }

    void CortarAdelante()
    {
        GameObject Spadita;
        // Spawns the sword one unit toward the cursor, rotated so its local up axis points at the
        // cursor, and removes it after 0.2 s.
        Spadita = Instantiate(Sword, transform.position + Octvector.normalized, Quaternion.LookRotation(Vector3.forward, Octvector));
        Destroy(Spadita, 0.2f);
        
    }

    /// <summary>
    /// Called after ChangeState has entered GettingDamaged. On death it undoes that state's tint
    /// and flip before Reset, because Reset ends the state without that cleanup.
    /// </summary>
    void GetDamaged(float damage)
    {
        HealthPoints -= damage;
        if (HealthPoints <= 0)
        {
            Renderer.color = new Color(1.0f, 1.0f, 1.0f);
            if (DamagedDir.x > 0)
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
            Reset();
        }
    }

    void Reset()
    {
        transform.position = GameObject.Find("CheckPoint").transform.position;
        Renderer.sprite = DownBre[0];
        Bre.transform.position = GameObject.Find("CheckPoint").transform.position;
        // Respawn health is 5, not the 15 set in Start.
        HealthPoints = 5;
        spriteCounterer = 0;
        Rayos.Stop();
        DamageCounter = 0;
        dashMultiplier = 0;
        TeleportCounter = 0;
        framespeed = 5;
        loop = true;
        finnishedAnim = false;
        ammo = 6;
        MoveSpeed = new Vector2(0, 0);
        TpDir = Vector2.zero;
        DashCounter = 0;
        tpdone = false;
        inclinadez = 0;
        Tracer.enabled = false;
        GettingDamaged = false;
        dashMultiplier = 0;
        if (PlayerState != State.Moving) PlayerState = State.Moving;

    }

    void TiraParaAtras(Vector3 direction, float intensity, float time)
    {

    }

    /// <summary>
    /// Adds one key's direction; Update calls it once per held key and then chooses idle, walk or
    /// diagonal from inclinadez.
    /// </summary>
    public void MovimientoRecogido( Vector2 movdir)
    {
        inclinadez++;
        MoveSpeed = MoveSpeed + movdir;
        Deecelerte = false;
    }

    /// <summary>
    /// Restarts playback at the first sprite. The array must be non-empty, since UpdateAnimation
    /// indexes it and takes CurrentSprite modulo its length.
    /// </summary>
    public void PlayAnimation(Sprite[] sprites)
    {
        ListToUse = sprites;
        spriteCounterer = 0;
        TotalListSprites = ListToUse.Length;
        CurrentSprite = 0;
        finnishedAnim = false;
    }

    /// <summary>
    /// With framespeed 5 and a four-sprite array, sprites 0 to 3 appear on calls 5, 10, 15 and 20.
    /// After the fourth, CurrentSprite is 4 and 4 % 4 is 0, so it wraps to 0, and finnishedAnim is
    /// set when not looping.
    /// </summary>
    public void UpdateAnimation()
    {
        if (!GamePaused)
        {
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

    /// <summary>
    /// While GettingDamaged is true, only the loop flag is updated and the requested state is
    /// dropped.
    /// </summary>
    public void ChangeState(State stado)
    {

        if (!GettingDamaged)
        {
            PlayerState = stado;
            finnishedAnim = false;
            spriteCounterer = 0;
            DashCounter = 0;
            DamageCounter = 0;
            dashMultiplier = 0;
            TeleportCounter = 0;
        }

        // Entering damage flips the sprite horizontally when the push goes right; the damage case
        // flips it back when the state ends.
        if (PlayerState == State.GettingDamaged)
        {
            if (DamagedDir.x > 0)
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
            GettingDamaged = true;
        }
        if (PlayerState == State.Moving)
        {
            loop = true;
        }
        else
        {
            loop = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        //-------------------------------------------------------------COLISIONADOR PARED
        if (collision.gameObject.tag == "Pared")
        {
            if (PlayerState == State.LongDashing)
            {
                DashCounter = 0;
                Tracer.enabled = false;
                ChangeState(State.Moving);
            }
            if (PlayerState == State.Dashing)
            {
                DashCounter = 0;
                PlayerState = State.Moving;
            }
        }
        //==================================================================


        //-------------------------------------------------------------COLISONADOR RECIBIDOR DE DAMAGE
        if (collision.gameObject.tag == "Explosion" && !GettingDamaged)
        {
            Rayos.Play();
            // Dividing by the distance and then multiplying by it cancel out, so the push is the
            // unit direction away from the explosion times 20.
            DamagedDir = (transform.position - collision.transform.position).normalized*20 / ((transform.position - collision.transform.position)).magnitude * ((transform.position - collision.transform.position)).magnitude;
            ChangeState(State.GettingDamaged);
            // Damage is the inverse of the distance between centres: at 0.5 units it costs 2 HP,
            // and at 4 units it costs 0.25.
            GetDamaged(1 / (collision.transform.position - transform.position).magnitude);
        }
        if (collision.gameObject.tag == "Bullet" && !GettingDamaged)
        {
            Rayos.Play();
            // Pushes along the bullet's rotated up axis with length 4; each bullet costs 1 HP.
            DamagedDir = (collision.gameObject.transform.rotation * Vector3.up)*4;
            ChangeState(State.GettingDamaged);
            GetDamaged(1);
        }
        //=======================================================================

    }

    
}
