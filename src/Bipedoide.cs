/*
 * Runs an enemy with two state machines that Update advances every frame. ActualState moves the
 * body by keeping distance, circling sideways or taking knockback. Attacks fires, through a wait,
 * a six-shot burst or a sniping run. RotacionBala turns at most 3 degrees per frame toward the
 * player and supplies both the movement axes and the aim. The attack switch runs second, so its
 * zero velocity during bursts and sniping shots overrides the movement for that frame. Circling
 * starts one second after Start and recurs two seconds after each run or knockback through invoked
 * AssignRandomValues; a Slash hit costs one of ten health points and sends attacks back to
 * waiting.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Bipedoide : MonoBehaviour
{
    [HideInInspector] public SpriteRenderer Renderer;
    [HideInInspector] public bool finnishedAnim;
    public bool Stop;
    private int HealthPoints;

    public Quaternion RotacionBala;
    public int HealthB;

    public int TotalListSprites;
    public int CurrentSprite = 0;
    public float MovementSpeedB;

    public GameObject Player;

    public float RangeClose;
    public float RangeFar;

    public float spriteCounterer;

    private Quaternion futureDirB;

    private float damageCounter;
    private float shootCounter;
    private float ColateralCounter;
    private float RandomValue;
    private int multiplier;
    private int framespeed;
    private int multiplier2;
    private Rigidbody2D bodisitoB;

    private bool loop;
    private bool GettingDamaged;
    private Vector2 DamagedDir;

    public Sprite[] ListToUse;
    public Vector3 rotationzB;
    public Vector3 shootDirection;
    public Vector3 difference;

    public GameObject Bullet;
    private float timeMovingAround;
    private float timeMovingAroundAugm;
    private float velocityMovAr;
    private float RightOrLeft;
    private float DamageCounter;
    private string directionAround;
    public State ActualState;
    public AttackState Attacks;
    public AttackState NextAttack;
    /// <summary>
    /// Player positions recorded during the first half of a sniping run; shot number i later reads
    /// entry i.
    /// </summary>
    private List<Vector3> PredictedPositions;
    private float timeGetting;
    private float timeGettingAug;
    private float intervalGetting;
    private bool gettingPositions;
    private bool shootingPreditions;

    void Start()
    {
        DamageCounter = 0;
        HealthB = 5;
        bodisitoB = GetComponent<Rigidbody2D>();
        Player = GameObject.Find("Player");
        MovementSpeedB = 2f;
        HealthPoints = 10;
        timeGettingAug = 0;
        gettingPositions = false;
        shootingPreditions = false;
        timeGetting = 1.2f;
        shootCounter = 0;
        intervalGetting = 0.15f;
        PredictedPositions = new List<Vector3>();
        RangeClose = 5f;
        RangeFar = 8f;
        multiplier = 0;
        framespeed = 5;
        multiplier = 0;
        multiplier2 = 0;
        ActualState = State.Moving;
        Attacks = AttackState.Choosing;
        NextAttack = AttackState.Attacking;
        Invoke("AssignRandomValues", 1);
    }

    void Update()
    {
        Debug.Log(ActualState + "  " + Attacks);
        rotationzB = Player.transform.position - transform.position;

        rotationzB.z = 0;
        futureDirB = Quaternion.LookRotation(Vector3.forward, rotationzB.normalized);

        RotacionBala = Quaternion.RotateTowards(RotacionBala, futureDirB, 3);

        switch (ActualState)
        {
            case State.Moving:
                // Within 5 units the enemy backs away at 2, beyond 8 it closes in at 4, and
                // between the two it stands still. Both moves follow RotacionBala, which may still
                // be turning toward the player.
                if ((Player.transform.position - transform.position).magnitude < RangeClose)
                {
                    bodisitoB.velocity = RotacionBala * Vector3.down * 2;
                }
                else if ((Player.transform.position - transform.position).magnitude > RangeFar)
                {
                    bodisitoB.velocity = RotacionBala * Vector3.up * 4;
                }
                else
                {
                    bodisitoB.velocity = new Vector2(0, 0);
                }

                break;

            case State.Arrounding:
                MoveAround(directionAround, velocityMovAr, 4);
                break;

            case State.GettingDamaged:

                // Knockback lasts just over 0.1 seconds at speed 1.5. ChangeAttackState also
                // clears DamageCounter, so a second Slash during knockback restarts the timer.
                DamageCounter += Time.deltaTime;
                bodisitoB.velocity = DamagedDir * 1.5f;
                if (DamageCounter > 0.1f)
                {
                    // The flag must be cleared before calling ChangeState, which ignores every
                    // request while it is set.
                    GettingDamaged = false;
                    ChangeState(State.Moving);
                    DamageCounter = 0;
                    bodisitoB.velocity = new Vector2(0,0);
                    // A hit ends the circling or keeps it from starting: it is scheduled anew.
                    if (!IsInvoking("AssignRandomValues")) Invoke("AssignRandomValues", 2);
                }
                break;
        }

        switch (Attacks)
        {
            case AttackState.Attacking:
                bodisitoB.velocity = new Vector2(0, 0);
                shootCounter += Time.deltaTime;
                // multiplier2 starts at 0, so the first shot leaves at once and the next ones at
                // 0.2, 0.4, 0.6, 0.8 and 1.0 seconds. That makes six shots, at most one per frame,
                // before the burst ends after 1.05 s.
                if (shootCounter >= 0.2f * multiplier2)
                {
                    ShootSimple();
                    multiplier2++;
                }

                if (shootCounter > 1.05f)
                {
                    multiplier2 = 0;
                    shootCounter = 0f;
                    Attacks = AttackState.Choosing;
                }

                break;

            case AttackState.Sniping:


                // Recording takes one player position every 0.15 s starting at once, six in all at
                // times 0 to 0.75. The same multiplier and timer then drive the firing half.
                if(gettingPositions== true)
                {
                    timeGettingAug += Time.deltaTime;
                    if (timeGettingAug >= intervalGetting * multiplier)
                    {
                        multiplier++;
                        GetPredictionPoints();
                    }

                    if (multiplier >= 6)
                    {
                        multiplier = 0;
                        timeGettingAug = 0;
                        shootingPreditions = true;
                        gettingPositions = false;

                    }
                }

                  // Firing can begin in the same frame that recording ends. The body is held
                  // still, and shot i aims using PredictedPositions[i], one shot every 0.15 s.
                  if( shootingPreditions == true)
                {
                    bodisitoB.velocity = new Vector2(0,0);

                    timeGettingAug += Time.deltaTime;
                    if (timeGettingAug >= intervalGetting * multiplier)
                    {
                        ShotPredictionPoints();
                        multiplier++;

                        if (multiplier >= 6)
                        {
                            damageCounter = 0f;
                            multiplier = 0;
                            timeGettingAug = 0;
                            shootingPreditions = false;
                            EmptyPredictionPoints();
                            ChangeAttackState(AttackState.Choosing, ActualState);

                        }
                    }
                }

                break;
            case AttackState.Choosing:
                shootCounter += Time.deltaTime;

                // After 1.5 s of waiting, the attack chosen in the previous round starts and the
                // next one is drawn. Range(0, 31) gives 0 to 30, so 11 of the 31 values pick
                // Sniping. While GettingDamaged is set, NextAttack keeps its previous value.
                if (shootCounter > 1.5f)
                {
                    shootCounter = 0;
                    if(NextAttack == AttackState.Sniping)
                    {
                        // gettingPositions is set before ChangeAttackState, which resets
                        // multiplier, the timer and the list but leaves this flag. Recording
                        // therefore begins on the next frame.
                        timeGettingAug = 0;
                        gettingPositions = true;
                        EmptyPredictionPoints();
                    }
                    ChangeAttackState(NextAttack, ActualState);
                    RandomValue = UnityEngine.Random.Range(0, 31);
                    if (RandomValue <= 10 && GettingDamaged == false)
                    {
                     
                        NextAttack = AttackState.Sniping;
                    }
                    else if (GettingDamaged == false)
                    {
                        NextAttack = AttackState.Attacking;
                    }
                    
                }
                break;
        }
    }

    /// <summary>
    /// Draws a circling run of 1.5 to 3.0 s (ints 15 to 30, divided by 10) and a speed factor of
    /// 1.5 to 2.5. RandomizerB(1) gives 0.00 to 1.00 in steps of 0.01, and the 51 of 101 values at
    /// or below 0.5 choose left. During knockback ChangeState leaves the state alone, but the run
    /// timer is still reset.
    /// </summary>
    public void AssignRandomValues()
    {
        timeMovingAround = UnityEngine.Random.Range(15, 31);
        timeMovingAround /= 10;
        velocityMovAr = UnityEngine.Random.Range(15, 26);
        velocityMovAr /= 10;
        RightOrLeft = RandomizerB(1.0f);
        if (RightOrLeft <= 0.5f)
        {
            directionAround = "left";
        }
        else
        {
            directionAround = "right";
        }

        ChangeState(State.Arrounding);
        timeMovingAroundAugm = 0;
    }
    /// <summary>
    /// Switches the attack and clears every per-attack counter and the prediction list, so a
    /// sniping run never resumes midway; loop becomes true.
    /// </summary>
    public void ChangeAttackState(AttackState attack, State stado)
    {
        Attacks = attack;
        finnishedAnim = false;

        spriteCounterer = 0;
        damageCounter = 0;
        multiplier = 0;
        timeGettingAug = 0;

        shootingPreditions = false;
        EmptyPredictionPoints();

        DamageCounter = 0;

        loop = true;
    }

    /// <summary>
    /// Ignored while GettingDamaged is set, except that loop is still recomputed from the current
    /// state. Entering GettingDamaged sets the flag and blocks further changes until the knockback
    /// branch clears it.
    /// </summary>
    public void ChangeState(State stado)
    {
        if (GettingDamaged == false)
        {
            ActualState = stado;
            finnishedAnim = false;

            spriteCounterer = 0;

            DamageCounter = 0;
        }

        if (ActualState == State.GettingDamaged)
        {
            GettingDamaged = true;
        }

        if (ActualState == State.Moving)
        {
            loop = true;
        }
        else loop = false;
    }

    public void PlayAnimation(Sprite[] sprites)
    {
        Stop = false;
        ListToUse = sprites;
        spriteCounterer = 0;

        TotalListSprites = ListToUse.Length;

        CurrentSprite = 0;

        finnishedAnim = false;
    }

    /// <summary>
    /// Advances one sprite every framespeed calls. At the end of a non-looping list, Stop freezes
    /// the animation and finnishedAnim stays set until PlayAnimation is called again.
    /// </summary>
    public void UpdateAnimation()
    {
        spriteCounterer++;
        if (!Stop)
        {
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
                        Stop = true;
                        finnishedAnim = true;
                        CurrentSprite = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns the bullet 1.5 units ahead along the aim; no bullet is made while positions are being
    /// recorded.
    /// </summary>
    public void ShootSimple()
    {
        if (!gettingPositions)
        {
            Instantiate(Bullet, transform.position + RotacionBala * Vector3.up * 1.5f,
                RotacionBala);
        }
    }

    /// <summary>
    /// Uses the same muzzle point as ShootSimple, but rotates the bullet so its up axis points
    /// along shootDirection.
    /// </summary>
    public void ShootComplex()
    {
        Instantiate(Bullet, transform.position + RotacionBala * Vector3.up * 1.5f,
                Quaternion.LookRotation(Vector3.forward, shootDirection));
    }

    public float RandomizerB(float valuetoRandomize)
    {
        // Range(0, 101) on ints gives 0 to 100, so the result is the argument times a multiple of
        // 0.01 between 0 and 1.
        valuetoRandomize = UnityEngine.Random.Range(0, 101) * valuetoRandomize / 10;
        return valuetoRandomize / 10;
    }

    public void GetDamaged()
    {
        // Starting from 10 health points, the tenth Slash hit destroys the enemy.
        HealthPoints--;
        if (HealthPoints <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Moves sideways relative to RotacionBala at 3 times the drawn factor, which is 4.5 to 7.5
    /// units per second. When the run time is reached it sets ActualState directly rather than
    /// through ChangeState and schedules the next run two seconds later. Leaving Arrounding stops
    /// further calls.
    /// </summary>
    public void MoveAround(string direction, float velocity, float timemoving)
    {
        timeMovingAroundAugm += Time.deltaTime;
        if (direction == "left")
        {
            Vector3 rotatorius = RotacionBala * Vector3.left * velocity * 3;
            bodisitoB.velocity = new Vector2(rotatorius.x, rotatorius.y);
        }
        else if (direction == "right")
        {
            Vector3 rotatorius = RotacionBala * Vector3.right * velocity * 3;
            bodisitoB.velocity = new Vector2(rotatorius.x, rotatorius.y);
        }

        if (timeMovingAroundAugm >= timeMovingAround)
        {
            timeGettingAug = 0;
            ActualState = State.Moving;
            Invoke("AssignRandomValues", 2);
        }
    }

    public void GetPredictionPoints()
    {
        PredictedPositions.Add(Player.transform.position);
    }

    public void ActivatePrediction()
    {
        gettingPositions = true;
    }

    public void EmptyPredictionPoints()
    {
        PredictedPositions = new List<Vector3>();
    }

    /// <summary>
    /// Aims at the player's current position plus how far the player moved since entry i was
    /// recorded. For example, recorded (0,0), now (1,0), enemy at (0,-5): difference (1,0) plus
    /// (1,5) gives direction (2,5), toward the point (2,0).
    /// </summary>
    public void ShotPredictionPoints()
    {
        difference = Player.transform.position - PredictedPositions[multiplier];
        shootDirection = difference + Player.transform.position - transform.position;
        shootDirection.z = 0;
        ShootComplex();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // The hit resets the counters of both machines and returns attacks to Choosing, so any
        // burst or sniping run is abandoned and the 1.5 s wait starts again.
        if (collision.gameObject.tag == "Slash")
        {
            GetDamaged();
            DamagedDir = Player.GetComponent<PlayerScript>().Octvector.normalized;
            ChangeState(State.GettingDamaged);
            damageCounter = 0;
            multiplier = 0;
            multiplier2 = 0;
            shootCounter = 0;
            timeGettingAug = 0;
            shootingPreditions = false;
            EmptyPredictionPoints();
            gettingPositions = false;
            ChangeAttackState(AttackState.Choosing, State.GettingDamaged);
        }

        // Velocity is zeroed only at the moment of contact; the next Update sets it again from the
        // current states.
        if (collision.gameObject.tag == "Player")
        {
            bodisitoB.velocity = new Vector2(0, 0);
        }
    }

    public enum State
    {
        Moving,
        GettingDamaged,
        Arrounding
    }

    public enum AttackState
    {
        Sniping,
        Attacking,
        Choosing
    }
}
