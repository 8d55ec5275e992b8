/*
 * Drives a boss through string-named states each frame while the player's game is unpaused. Idle
 * hovers, bounces and swings a wing at a close player, Salt takes off, ZigZag makes passes across
 * the room, ToTheThrone descends, and Throne heals and spawns spiders before going back to Idle.
 * StateSwitcher picks each state's sprites, and UpdateAnimation steps them and raises
 * finnishedAnim, which several states wait on. BatteryDestroyed makes later cycles harder, and
 * slash hits take health.
 */
using System.Collections.Generic;
using UnityEngine;



public class AngelS : MonoBehaviour
{
    /// <summary>
    /// Phase counter used only by SaltaFasesHoHo, cycling through 0 to 3.
    /// </summary>
    public int saltafases;

    public SpriteRenderer Renderer;

    public bool finnishedAnim = false, GoingRight = false, SwapDir = false, EnemyActivated = false,
        destroying = false;

    int HealthPoints = 5;

    public Quaternion RotacionBala;

    public int HealthB;
    public int TotalListSprites, CurrentSprite;
    public float MovementSpeedB, lapseBullets, BulletShooted;

    Quaternion futureDirB;

    public Sprite[] Conecta;
    public Sprite[] Desconecta;
    public Sprite[] CuraoDebil;

    public Sprite[] Aterriza;
    public Sprite[] Despega;
    public Sprite[] Iddle;
    public Sprite[] LeftAttack;
    public Sprite[] RightAttack;
    public Sprite[] ZigZaging;

    public GameObject Player;

    public float RangeClose, RangeFar;

    public Vector2 DamageDirecton;
    public bool exploding = false, Damaged = false;

    /// <summary>
    /// Frames counted since the current sequence started; a new sprite is shown whenever it is a
    /// multiple of framespeed.
    /// </summary>
    public float spriteCounterer = 0;
    float damageCounter = 0, shootCounter = 0, ColateralCounter = 0;

    float RandomValue;
    int multiplier;

    int framespeed = 5;

    int multiplier2;
    Rigidbody2D bodisitoB;

    bool loop;

    bool GettingDamaged = false;

    Vector2 DamagedDir;

    /// <summary>
    /// Sprite sequence currently played by UpdateAnimation; state code compares it by reference to
    /// avoid restarting an attack that is already running.
    /// </summary>
    public Sprite[] ListToUse;

    public Vector3 rotationzB;
    public Vector3 shootDirection;
    public Vector3 difference;

    public GameObject Throne;
    public GameObject SpiderbotOriginal;

    /// <summary>
    /// The code reads element 0 as both the left x edge and the top y edge, element 1 as the bottom
    /// y edge and element 2 as the right x edge, so the list needs at least three entries.
    /// </summary>
    public List<GameObject> RoomBoundarys;
    public List<GameObject> SpiderBots;

    public GameObject LeftWing;
    public GameObject RightWing;

    /// <summary>
    /// Current state name; Update compares it against fixed strings, so any other value makes the
    /// boss do nothing but animate.
    /// </summary>
    public string AngelState;

    private float LifePointsAngel, LifePointsAngelLimit,
        TimeToNextState, TimeToNextStateLimit, RageLevel;

    private float timeWinging, timeWingingLimit;
    private float RotationVelocity;

    private float timeToNextWing, timeToNextWingLimit;
    private bool Winging;

    private float bouncingVelovity;
    private float counterToGoBack, counterToGoBackLimit;
    private float bounceTime, bounceTimeLimit;

    private float FlyingReb, FlyingRebLimit, FlyingRebIntesity;
    private bool goingBack;
    private bool bounced;
    private bool flyup;
    private Vector3 bounceDirection;


    private Vector3 NewZigPos;
    private bool Zaging, placed;
    private bool sideRight;
    private float velocityZig;
    private float numberOfZigs, numberOfZigsLimit;

    public float timeInTheThrone, timeInTheThroneLimit;

    private bool goingToTheThrone, HasArrived;
    private float VelocityThroning;

    public float HealthBackRatio;

    private bool timeInTheThroneEnded = false;
    public float spawningRate, spawningRateLimit;
    bool spawningSpiders, noSpidersLeft;
    
    public float spawnRestingTime, spawnRestingTimeLimit;
    bool SpawnSideLeftTrue;
    public float SpawnWaves, SpawnWavesLimit;
    int spawnsNumberOfWaves, spawnsNumberOfWavesLimit;

    public float HealBlinkTime, HealBlinkTimeLimit;

    public bool batteryDestroyedthisPhase;
    public bool HealBlinking;
    int HealBlinks;
    /// <summary>
    /// Starts at 2 and is lowered by BatteryDestroyed; zero changes how Throne ends and tints the
    /// boss red on Idle.
    /// </summary>
    public int BatteriesAlive;

    bool destroyedsitito;

    // Use this for initialization
    void Start()
    {
        destroyedsitito = false;
        Damaged = false;
        HealthPoints = 5;
        Renderer = GetComponent<SpriteRenderer>();
        finnishedAnim = false;
        CurrentSprite = 0;
        spriteCounterer = 0;

        framespeed = 5;
        destroying = false;

        Renderer.sprite = Iddle[0];
        PlayAnimation(Iddle);

        // Ten slash hits through GetDamaged take this to zero and destroy the boss; Throne sets it
        // back to LifePointsAngelLimit.
        LifePointsAngel = 10;
        LifePointsAngelLimit = 15;

        RageLevel = 0;

        timeWinging = 0;
        timeWingingLimit = 0.2f;

        RotationVelocity = 400;
        timeToNextWing = 0;
        timeToNextWingLimit = 2.0f;
        Winging = false;

        //GOING DOWN VALUES
        TimeToNextStateLimit = 15f;

        AngelState = "Idle";

        bouncingVelovity = 0.02f;
        counterToGoBack = 0;
        // Seconds of Idle before the boss spends a stretch flying back toward the throne.
        counterToGoBackLimit = 105;
        goingBack = false;

        TimeToNextState = 0f;

        bounced = false;

        bounceTime = 0f;
        bounceTimeLimit = 0.5f;

        FlyingReb = 0f;
        FlyingRebLimit = 0.2f;
        FlyingRebIntesity = 0.02f;
        
        flyup = false;

        velocityZig = 2.5f;
        numberOfZigs = 0;
        numberOfZigsLimit = 7;
        
        HasArrived = false;
        
        goingToTheThrone = false;
        VelocityThroning = 0.02f;

        HealthBackRatio = 0.2f;

        timeInTheThrone = 0f;
        timeInTheThroneLimit = 10f;
        
        timeInTheThroneEnded = false;

        spawningSpiders = true;
        noSpidersLeft = false;

        spawnsNumberOfWaves = 0;
        spawnsNumberOfWavesLimit = 2;

        spawningRate = 0;
        spawningRateLimit = 0.5f;

        spawnRestingTime = 0;
        spawnRestingTimeLimit = 4;

        SpawnWaves = 0;
        SpawnWavesLimit = 6;

        BatteriesAlive = 2;

        batteryDestroyedthisPhase = false;



        HealBlinkTime = 0;
        HealBlinkTimeLimit = 0.4f;
        HealBlinks = 0;
        HealBlinking = false;
    }

    // Update is called once per frame
    void Update()
    {

        

        if (LifePointsAngel <= 1 && destroyedsitito)
        {
            LifePointsAngel = 2;
            StateSwitcher("EstoyEnLaMierda");
        }
        // Every state, and the animation, freezes while the player script reports the game as
        // paused.
        if (Player.GetComponent<PlayerScript>().GamePaused == false)
        {
            UpdateAnimation();

            //IDLE
            if (AngelState == "Idle")
            {
                TimeToNextState += Time.deltaTime;

                FlyingReb += Time.deltaTime;
                

                timeToNextWing += Time.deltaTime;
                // Winging stays true until WingAttack resets it, so after 2 seconds the attack
                // fires as soon as the player comes within 6 units.
                if (timeToNextWing >= timeToNextWingLimit) { Winging = true; }
                                            //CHEQUEAR SI ESTA AL ALCANCE DEL PLAYER
                                            //WINGS ATTACK
                if ((Player.transform.position - transform.position).magnitude <= 6f && Winging)
                {
                    if (Player.transform.position.x <= transform.position.x)
                    {
                        // The animation is restarted only when a different sequence is playing, so
                        // holding the attack across frames does not keep resetting it to its first
                        // sprite.
                        if (ListToUse != LeftAttack)
                        {
                            PlayAnimation(LeftAttack);
                            loop = false;
                        }

                        WingAttack(LeftWing, 1);
                    }
                    else
                    {
                        if (Player.transform.position.x >= transform.position.x)
                        {
                            if (ListToUse != RightAttack)
                            {
                                PlayAnimation(RightAttack);
                                loop = false;
                            }

                            WingAttack(RightWing, -1);
                        }
                    }
                }

                //IDLE MOTION
                if (FlyingReb >= FlyingRebLimit)
                {
                    // Direction flips every 0.2 seconds, moving 0.02 units per frame, so the boss
                    // bobs up and down in place on top of its other movement.
                    flyup = SwitchABool(flyup);
                    FlyingReb = 0f;
                }
                if (flyup == true)
                {
                    transform.position += Vector3.up * FlyingRebIntesity;
                }
                else if (flyup == false)
                {
                    transform.position += Vector3.down * FlyingRebIntesity;
                }


                //Volador o ZigZag
                if (LifePointsAngel <= LifePointsAngelLimit / 4f && BatteriesAlive == 2)
                {
                    Debug.Log("Retirada prematura de l'Idle per tenir poca vida");
                    StateSwitcher("Salt");
                }

                if (LifePointsAngel <= LifePointsAngelLimit / 25f && BatteriesAlive == 0)
                {
                    StateSwitcher("EstoyEnLaMierda");
                }

                counterToGoBack += Time.deltaTime;
                // After 105 seconds of Idle the counter restarts and goingBack begins; the boss
                // then moves 1/40 of its remaining distance to the throne each frame until the
                // counter reaches 105/4 = 26.25 seconds.
                if (counterToGoBack >= counterToGoBackLimit && goingBack == false)
                {
                    goingBack = true;
                    counterToGoBack = 0;
                }

                if (goingBack)
                {
                    transform.position += (Throne.transform.position - transform.position) / 40f;
                    if (counterToGoBack >= counterToGoBackLimit / 4f)
                    {
                        goingBack = false;
                    }
                }
                else if (!goingBack)
                {
                    //TEMPS ENTRE REBOT
                    bounceTime += Time.deltaTime;

                    if (bounceTime <= bounceTimeLimit)
                    {
                        if (bounced == false)
                        {
                            // Random.Range with ints returns -2 to 2, so each new half-second
                            // window adds up to ±0.04 per axis at the base speed; the nudges build
                            // up in bounceDirection instead of replacing it.
                            bounceDirection += new Vector3(Random.Range(-2, 3) * bouncingVelovity, Random.Range(-2, 3) * bouncingVelovity, 0);
                            bounced = true;
                        }

                        transform.position += bounceDirection;
                        // Only one axis is reflected per frame, and the x test takes priority when
                        // both edges are crossed.
                        if (transform.position.x <= RoomBoundarys[0].transform.position.x
                            || transform.position.x >= RoomBoundarys[2].transform.position.x)
                        {
                            bounceDirection.x *= -1;
                        }
                        else if (transform.position.y <= RoomBoundarys[1].transform.position.y
                            || transform.position.y >= RoomBoundarys[0].transform.position.y)
                        {
                            bounceDirection.y *= -1;
                        }
                    }
                    else
                    {
                        bounceTime = 0;
                        bounced = false;
                    }

                }

                // Every 15 seconds of Idle starts the take-off, whatever else happened this frame.
                if (TimeToNextState >= TimeToNextStateLimit)
                {
                    TimeToNextState = 0f;
                    StateSwitcher("Salt");
                }
            }

            else if (AngelState == "Salt")
            {
                // Salt waits for the Despega sequence to finish before rising 0.2 units per frame;
                // ZigZag starts once the boss is 10 units above the top edge.
                if (finnishedAnim)
                {
                    transform.position += Vector3.up / 5;

                    if (transform.position.y >= RoomBoundarys[0].transform.position.y + 10)
                    {
                        StateSwitcher("ZigZag");
                    }
                }
            }

            else if (AngelState == "ZigZag")
            {
                // Each pass starts by teleporting the boss 3 units outside one side wall, at a
                // random height from 2 below to 3 above the player. Going right, it starts past
                // the left wall.
                if (placed == false)
                {
                    if (sideRight)
                    {
                        PlayAnimation(ZigZaging);
                        UpdateAnimation();

                        NewZigPos = new Vector3(RoomBoundarys[0].transform.position.x - 3,
                            Random.Range(Player.transform.position.y - 2, Player.transform.position.y + 3), 0);
                        placed = true;
                        transform.position = NewZigPos;
                    }
                    else
                    {
                        PlayAnimation(ZigZaging);
                        UpdateAnimation();

                        NewZigPos = new Vector3(RoomBoundarys[2].transform.position.x + 3,
                            Random.Range(Player.transform.position.y - 2, Player.transform.position.y + 3), 0);
                        placed = true;
                        transform.position = NewZigPos;
                    }
                    Zaging = true;
                }
                if (Zaging)
                {
                    // Smaller velocityZig means a faster pass: 1/2.5 = 0.4 units per frame at the
                    // start, and 1/2.0 = 0.5 after one battery is destroyed.
                    if (sideRight) { transform.position += Vector3.right / velocityZig;}
                    else { transform.position += Vector3.left / velocityZig; }

                    // A pass ends 5 units past either wall. The next pass comes from the other
                    // side, and after numberOfZigsLimit passes (7, plus 4 per destroyed battery)
                    // the boss heads to the throne.
                    if (transform.position.x <= RoomBoundarys[0].transform.position.x - 5
                        || transform.position.x >= RoomBoundarys[2].transform.position.x + 5
                        )
                    {
                        placed = false;
                        Zaging = false;

                        numberOfZigs += 1;
                        sideRight = SwitchABool(sideRight);
                        if (numberOfZigs >= numberOfZigsLimit)
                        { numberOfZigs = 0; StateSwitcher("ToTheThrone");

                            // Spider spawning is turned back on for the next throne visit only
                            // while a battery remains.
                            if (spawningSpiders == false && BatteriesAlive >= 1)
                            {
                                spawningSpiders = true;
                            }
                        }
                    }
                }
            }
            
            else if(AngelState == "ToTheThrone") 
            {
                if(goingToTheThrone == false)
                {
                    // The descent always starts from a point 5 units above the throne, wherever
                    // the last pass ended.
                    transform.position = Throne.transform.position + Vector3.up * 5;
                    goingToTheThrone = true;
                }

                if(HasArrived == false)
                {
                    // Each frame covers 2% of the remaining distance, so the approach slows as it
                    // nears; within 0.2 units the boss is moved to z = -1 and 1 unit down, and it
                    // sits there.
                    transform.position += (Throne.transform.position - transform.position) * VelocityThroning;
                    if ((Throne.transform.position - transform.position).magnitude <= 0.2f)
                    {
                        transform.position = new Vector3(transform.position.x, transform.position.y, -1);
                        transform.position += new Vector3(0, -1, 0);
                        goingToTheThrone = false;
                        StateSwitcher("Throne");
                    }
                }
            }

            else if (AngelState == "Throne")
            {
                // Nothing in Throne runs until the CuraoDebil sequence started by StateSwitcher
                // has finished once.
                if (finnishedAnim)
                {
                    timeInTheThrone += Time.deltaTime;

                    //HEALING
                    if (LifePointsAngel <= 50f)
                    {
                        if (BatteriesAlive == 2)
                        {
                            LifePointsAngel = LifePointsAngelLimit;
                        }
                        else
                        {
                            LifePointsAngel = LifePointsAngelLimit;
                        }
                    }

                    //SPAWN                 
                    if (spawningSpiders == true)
                    {
                       

                        spawnRestingTime += Time.deltaTime;
                        // After a 4-second rest, spawningRate builds up. On each frame it is at or
                        // past 0.5, one spider appears within a unit of the SpawnLeft or
                        // SpawnRight object, alternating sides.
                        if (spawnRestingTime >= spawnRestingTimeLimit)
                        {
                            spawningRate += Time.deltaTime;
                            if (spawningRate >= spawningRateLimit)
                            {
                                SpawnWaves += 1;

                                if (SpawnSideLeftTrue)
                                {
                                    Instantiate(SpiderbotOriginal,
                                        new Vector3(GameObject.Find("SpawnLeft").transform.position.x + Random.Range(-1, 2),
                                        GameObject.Find("SpawnLeft").transform.position.y + Random.Range(-1, 2), 0),
                                        this.transform.rotation);
                                }
                                else
                                {
                                    Instantiate(SpiderbotOriginal,
                                        new Vector3(GameObject.Find("SpawnRight").transform.position.x + Random.Range(-1, 2),
                                        GameObject.Find("SpawnRight").transform.position.y + Random.Range(-1, 2), 0),
                                        this.transform.rotation);
                                }
                                SpawnSideLeftTrue = SwitchABool(SpawnSideLeftTrue);
                                


                                // Six spiders make a wave, and each wave ends with a new rest.
                                // After spawnsNumberOfWavesLimit waves (2, plus 1 per destroyed
                                // battery), spawning stops until ZigZag re-enables it.
                                if (SpawnWaves >= SpawnWavesLimit)
                                {
                                    SpawnWaves = 0;
                                    spawnsNumberOfWaves += 1;
                                    spawnRestingTime = 0;

                                    if (spawnsNumberOfWaves >= spawnsNumberOfWavesLimit)
                                    { spawnsNumberOfWaves = 0; spawningSpiders = false; }
                                }
                            }
                        }
                    }

                    if(timeInTheThrone >= timeInTheThroneLimit)
                    { timeInTheThroneEnded = true; }


                    // With no batteries left, the throne is left at once, unless the last battery
                    // was destroyed during this visit; that flag is cleared only when the
                    // 10-second stay ends.
                    if (BatteriesAlive <= 0 && batteryDestroyedthisPhase == false)
                    {
                        StateSwitcher("Idle");
                    }

                    if (timeInTheThroneEnded)
                    {
                        
                        
                        timeInTheThrone = 0;
                        timeInTheThroneEnded = false;
                        batteryDestroyedthisPhase = false;
                        StateSwitcher("Idle");
                    }

                    // Each blink tints the sprite green once HealBlinkTime reaches 0.4 seconds,
                    // and restores white at 0.48 seconds, then restarts the timer. Blinking stops
                    // after about 200 blinks, or when Idle is entered.
                    if(HealBlinking == true)
                    {
                        HealBlinkTime += Time.deltaTime ;
                        if(HealBlinkTime >= HealBlinkTimeLimit)
                        {
                            gameObject.GetComponent<SpriteRenderer>().color = new Color(0, 20, 0, 1);
                            if (HealBlinkTime >= HealBlinkTimeLimit * 1.2f)
                            {
                                gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                                if (HealBlinks >= 200)
                                {
                                    HealBlinks = 0;
                                    HealBlinking = false;
                                }
                                HealBlinks += 1;
                                HealBlinkTime = 0;
                            }
                        }
                    }
                }
            }
            else if(AngelState == "EstoyEnLaMierda")
            {
                // The boss moves 1/20 of its remaining distance toward the throne each frame and
                // stops moving once within 0.5 units.
                if((Throne.transform.position - transform.position).magnitude <= 0.5f)
                {

                }
                else
                {
                    transform.position += (Throne.transform.position - transform.position) / 20f;
                }
            }
        }
    }

    /// <summary>
    /// Returns the negation of its argument; callers assign the result back to flip their flag.
    /// </summary>
    public bool SwitchABool(bool Vool)
    {
        if(Vool==true){Vool=false;}
        else if(Vool==false){Vool=true;}
        return Vool;
    }


    /// <summary>
    /// States that change animation call PlayAnimation, which clears finnishedAnim, so states that
    /// wait on that flag wait for the new sequence. A name not listed here changes nothing.
    /// </summary>
    public void StateSwitcher(string newState)
    {
        Debug.Log("newState: "+newState);

        if (newState == "Idle")
        {
            AngelState = newState;

            PlayAnimation(Iddle);
            loop = true;
            finnishedAnim = false;
            HealBlinking = false;
            HealBlinkTime = 0;
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            // Once every battery is gone, each return to Idle tints the boss red instead of white.
            if (BatteriesAlive <= 0)
            {
                gameObject.GetComponent<SpriteRenderer>().color = new Color(20, 0, 0, 1);
            }
        }

        else if (newState == "Salt")
        {
            AngelState = newState;
            PlayAnimation(Despega);
            loop = false;
            AngelState = newState;
        }

        else if (newState == "ZigZag")
        {
            AngelState = newState;
            PlayAnimation(ZigZaging);
            finnishedAnim = false;
            loop = false;
            AngelState = newState;
        }
        else if(newState == "Throne")
        {
            AngelState = newState;
            AngelState = newState;
            PlayAnimation(CuraoDebil);
            loop = false;
            finnishedAnim = false;

            // Clears the scene controller's cellsMovedThisPhase flag each time a throne phase
            // begins.
            SceneGeneralControl._instance.cellsMovedThisPhase = false;

            HealBlinking = true;
        }
        else if(newState == "ToTheThrone")
        {
            AngelState = newState;
            PlayAnimation(Aterriza);
            loop = true;
            finnishedAnim = false;
            AngelState = newState;
        }
        else if(newState == "Dying")
        {
            AngelState = newState;
        }

        if(newState == "EstoyEnLaMierda")
        {
            AngelState = newState;
            PlayAnimation(CuraoDebil);
            loop = false;
            AngelState = newState;
        }
    }


    /// <summary>
    /// The wing turns 200 degrees per second in the direction of LorR (1 for the left wing, -1 for
    /// the right) while under 0.2 seconds of turning have built up. Once the attack sequence has
    /// finished, the wing is realigned with the body, the timers are cleared and the idle sequence
    /// loops again.
    /// </summary>
    public void WingAttack(GameObject Wing, int LorR)
    {
        timeWinging += Time.deltaTime;
        if (timeWinging <= timeWingingLimit)
        {
            Debug.Log("rotatin");
            Wing.transform.Rotate(0, 0, Time.deltaTime * 200f * LorR);
        }
        if (finnishedAnim)
        {
            Debug.Log("rezet");
            Wing.transform.rotation = transform.rotation;
            timeWinging = 0f;
            timeToNextWing = 0f;
            Winging = false;
            finnishedAnim = true;
            PlayAnimation(Iddle);
            loop = true;
        }
    }

    /// <summary>
    /// Each destroyed battery makes later cycles harder: faster passes, 4 more passes, faster
    /// bouncing and one more spider wave. For the first battery: velocityZig 2.5 to 2.0, passes 7
    /// to 11, bounce step 0.02 to 0.03, waves 2 to 3.
    /// </summary>
    public void BatteryDestroyed()
    {
        BatteriesAlive -= 1;

        velocityZig -= 0.5f;
        numberOfZigsLimit += 4;
        bouncingVelovity += 0.01f;

        spawnsNumberOfWavesLimit += 1;
        


        batteryDestroyedthisPhase = true;

    }

    /// <summary>
    /// Steps to the next phase on each call (1, 2, 3, then 4 wraps to 0). It sets AngelState
    /// directly, without StateSwitcher, so the current animation and its timers are left as they
    /// are.
    /// </summary>
    public void SaltaFasesHoHo()
    {
        saltafases += 1;
        Debug.Log("saltafases: " + saltafases);
        if(saltafases >= 4)
        {
            saltafases = 0;
        }

        if(saltafases == 0){AngelState = "Idle";}
        else if (saltafases == 1) { AngelState = "Salt"; }
        else if (saltafases == 2) { AngelState = "ZigZag"; }
        else if (saltafases == 3) { AngelState = "Throne"; }
    }

    



    //SPRITEMANAGER
    public void PlayAnimation(Sprite[] sprites)
    {
        ListToUse = sprites;
        spriteCounterer = 0;
        finnishedAnim = false;
        // Every sequence passed in must be non-empty; UpdateAnimation takes the step count modulo
        // this length.
        TotalListSprites = ListToUse.Length;
        CurrentSprite = 0;
        Debug.Log("ffffff");
    }

    public void UpdateAnimation()
    {
        spriteCounterer += 1;

        Debug.Log("urukhay");
        // At framespeed 5, a 4-sprite sequence shows a new sprite every 5 frames and completes at
        // frame 20. There CurrentSprite reaches 4, and 4 % 4 == 0 either rewinds it for looping or
        // sets finnishedAnim.
        if (spriteCounterer % framespeed == 0)
        {
            if (finnishedAnim == false)
            {
                Renderer.sprite = ListToUse[CurrentSprite];
                CurrentSprite += 1;
            }
            Debug.Log("currentsprtire");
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

    /// <summary>
    /// Each call removes one point, and at zero or below the boss object is destroyed.
    /// </summary>
    public void GetDamaged()
    {
        LifePointsAngel -= 1;
        if(LifePointsAngel <= 0)
        {
            PlayAnimation(CuraoDebil);
            loop = false;
            destroying = true;
            Destroy(this.gameObject);
        }
    }

    //Damage 
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Slash")
        {
            GetDamaged();
            // Records the player's Octvector, normalized, as the direction of this hit.
            DamageDirecton = Player.GetComponent<PlayerScript>().Octvector.normalized;
            Damaged = true;
        }
    }
}
