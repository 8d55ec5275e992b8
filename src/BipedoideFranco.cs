/*
 * Drives a 2D enemy that keeps a band of distance from the object named "Player", circles it at
 * random intervals and cycles through timed attacks, stepping walk, shoot and death sprite frames
 * by hand. Update runs only while EnemyActivated is set. Until the enemy is dying, each frame
 * picks facing and walk frames, sets velocity from ActualState and fires from Attacks; the
 * attacking branches stop movement. Circling is started by delayed Invoke calls of
 * AssignRandomValues and ended by MoveAround. A "Slash" hit costs a health point and forces a
 * knockback. At zero health the destroying flag hands Update over to the death frames, and the
 * object is destroyed once their last frame has shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class BipedoideFranco : MonoBehaviour
{
    public SpriteRenderer Renderer;
    public bool finnishedAnim = false;

    /// <summary>
    /// Last facing chosen in Choosing. The walk frames restart only when it flips, so they are not
    /// reset every frame.
    /// </summary>
    public bool GoingRight;
    public bool SwapDir;
    /// <summary>
    /// Start sets it to true; while it is false, Update does nothing at all, including the death
    /// frames.
    /// </summary>
    public bool EnemyActivated;

    //Variables de Health y Movimiento
    public bool destroying;
    /// <summary>
    /// Start sets 5, so the fifth Slash hit starts the death frames.
    /// </summary>
    int HealthPoints;
    public Quaternion RotacionBala;
    public int HealthB;
    public int TotalListSprites;
    public int CurrentSprite;
    public float MovementSpeedB;
    public float lapseBullets;
    public float BulletShooted;
    public GameObject Player;
    public float RangeClose;
    public float RangeFar;
    public float spriteCounterer = 0;
    Quaternion futureDirB;
    float damageCounter;
    float shootCounter;
    float ColateralCounter;
    float RandomValue;
    /// <summary>
    /// Sniping step counter. Steps 0 and 1 record points, and later shoot from PredictedPositions
    /// under the same index. In the shooting phase step 2 is a pause and step 3 ends the attack.
    /// </summary>
    int multiplier = 0;
    /// <summary>
    /// Number of UpdateAnimation calls per sprite frame: 5 while walking and 2 during attack shots.
    /// The death frames keep whichever value was set last.
    /// </summary>
    int framespeed = 5;
    int multiplier2 = 0;
    Rigidbody2D bodisitoB;
    /// <summary>
    /// Here loop does not stop the frames, because UpdateAnimation wraps to frame 0 either way. It
    /// only decides whether finnishedAnim is raised on the wrap.
    /// </summary>
    bool loop;
    bool GettingDamaged;
    Vector2 DamagedDir;

    /// <summary>
    /// Frame lists fed to PlayAnimation. Each must be non-empty, because Start shows RightWalk[0]
    /// and UpdateAnimation indexes the current list.
    /// </summary>
    public Sprite[] Destroys;
    public Sprite[] Shoot;
    public Sprite[] LeftWalk;
    public Sprite[] RightWalk;
    public Sprite[] ListToUse;
    public Vector3 rotationzB;
    public Vector3 shootDirection;
    public Vector3 difference;
    public GameObject Bullet;

    //Variables de movimientos en Circulo.
    float timeMovingAround;
    float timeMovingAroundAugm;
    float velocityMovAr;
    float RightOrLeft;

    //Estados de movimiento del enemigo.
    public enum State
    {
        Moving,
        GettingDamaged,
        Arrounding,
    }

    /// <summary>
    /// Elapsed knockback time; the knockback ends past 0.1 s. ChangeAttackState zeroes it, so a
    /// second hit restarts it.
    /// </summary>
    float DamageCounter;
    string directionAround;
    public State ActualState;

    //Estados de ataque del enemigo.
    public enum AttackState
    {
        Sniping,
        Attacking,
        Choosing,
    }

    public AttackState Attacks;
    public AttackState NextAttack;

    //Variables de prediccion de posiciones del player.
    List<Vector3> PredictedPositions = new List<Vector3>();
    float timeGetting;
    float timeGettingAug = 0;
    float intervalGetting = 0.15f;
    bool gettingPositions = false;
    bool shootingPreditions = false;

    // Start is called before the first frame update
    void Start()
    {
        EnemyActivated = true;
        DamageCounter = 0;
        // The renderer is taken from this object, replacing any Inspector value. RightWalk[0] is
        // shown at once, because the first counted frame change only comes after five
        // UpdateAnimation calls.
        Renderer = GetComponent<SpriteRenderer>();
        finnishedAnim = false;
        CurrentSprite = 0;
        spriteCounterer = 0;
        framespeed = 5;
        destroying = false;
        Renderer.sprite = RightWalk[0];
        PlayAnimation(RightWalk);

        HealthB = 1;
        bodisitoB = GetComponent<Rigidbody2D>();
        Player = GameObject.Find("Player");
        MovementSpeedB = 2;
        HealthPoints = 5;
        GoingRight = true;
        SwapDir = true;
        timeGettingAug = 0f;
        gettingPositions = false;
        shootingPreditions = false;
        timeGetting = 1.2f;
        shootCounter = 0f;
        intervalGetting = 0.15f;
        PredictedPositions = new List<Vector3>();
        RangeClose = 7;
        RangeFar = 9;
        multiplier = 0;
        framespeed = 5;
        multiplier = 0;
        multiplier2 = 0;
        ActualState = State.Moving;
        Attacks = AttackState.Choosing;
        NextAttack = AttackState.Attacking;
        // The first circling starts one second after spawn.
        Invoke("AssignRandomValues", 1);
    }

    // Update is called once per frame
    void Update()
    {
        //Preguntado si el enemigo esta activado, el update tambien funcionara solamente en este caso.
        if (EnemyActivated == true)
        {//Preguntamos si el enemigo no esta muriendo
            if (!destroying)
            {
                Debug.Log(ActualState + "  " + Attacks);
                rotationzB = Player.transform.position - transform.position;//Direccion desde el enemigo hazia el player

                // Facing and walk frames are handled only in Choosing; the attack and death
                // branches step their own frames. With the player at negative x, the scale is (2,
                // 2, 2) with RightWalk; otherwise x is mirrored to -2 with LeftWalk.
                if (Attacks == AttackState.Choosing)
                {
                    framespeed = 5;
                    if (rotationzB.x < 0)
                    {
                        if (GoingRight == false)
                        {
                            transform.localScale = new Vector3(2, 2, 2);
                            PlayAnimation(RightWalk);
                            loop = true;
                        }
                        UpdateAnimation();
                        GoingRight = true;
                    }

                    else
                    {
                        if (GoingRight == true)
                        {
                            transform.localScale = new Vector3(-2, 2, 2);
                            PlayAnimation(LeftWalk);
                            loop = true;
                        }
                        UpdateAnimation();
                        GoingRight = false;
                    }
                }


                rotationzB.z = 0;
                // Up axis of this rotation points at the player in the XY plane. RotacionBala
                // chases it by at most 3 degrees per frame, and movement and spawn points are
                // taken from RotacionBala.
                futureDirB = Quaternion.LookRotation(Vector3.forward, rotationzB.normalized);
                RotacionBala = Quaternion.RotateTowards(RotacionBala, futureDirB, 3);

                switch (ActualState)
                {
                    case State.Moving:
                        //movement 
                        if ((Player.transform.position - transform.position).magnitude < RangeClose)
                        {
                            // Start sets RangeClose 7 and RangeFar 9. Closer than 7 the enemy
                            // backs off at 2.25 units/s, farther than 9 it approaches at 4, and in
                            // between it stands.
                            bodisitoB.velocity = RotacionBala * Vector3.down * 2.25f;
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
                        DamageCounter += Time.deltaTime;
                        bodisitoB.velocity = DamagedDir * 1.5f;
                        if (DamageCounter > 0.1f)
                        {
                            // The flag is cleared before ChangeState, which otherwise refuses to
                            // leave GettingDamaged.
                            GettingDamaged = false;
                            ChangeState(State.Moving);
                            DamageCounter = 0;
                            bodisitoB.velocity = Vector2.zero;
                            // A hit ends the circling or keeps it from starting: it is scheduled anew.
                            if (!IsInvoking("AssignRandomValues")) Invoke("AssignRandomValues", 2);
                        }
                        break;
                }

                switch (Attacks)
                {
                    case AttackState.Sniping:
                        {//Si empieza a tomar posiciones del jugador realiza lo siguiente.
                            if (gettingPositions == true)
                            {
                                timeGettingAug += Time.deltaTime;//Entrada de laptimer
                                // A threshold of 0 at step 0 records the first point on the first
                                // Sniping frame and the second at 0.15 s. The shooting phase then
                                // starts in the same frame.
                                if (timeGettingAug >= intervalGetting * multiplier)
                                {
                                    
                                    multiplier++;
                                    GetPredictionPoints();
                                }
                                if (multiplier >= 2)
                                {
                                    multiplier = 0;
                                    timeGettingAug = 0f;
                                    //Cuando el contador de posiciones es igual a 2, desactiva el contado de posiciones y activa el de disparos.
                                    shootingPreditions = true;
                                    gettingPositions = false;
                                }
                            }


                            //Si puede disparar entra.
                            if (shootingPreditions == true)
                            {
                                Vector3 localTarget = Player.transform.position - transform.position;
                                localTarget = Player.transform.InverseTransformDirection(localTarget);
                                float angleToTargetX = Mathf.Atan2(localTarget.y, localTarget.x) * Mathf.Rad2Deg;
                                bodisitoB.velocity = new Vector2(0, 0);
                                timeGettingAug += Time.deltaTime;
                                // The Shoot frames advance every second call while the shooting
                                // phase runs.
                                framespeed = 2;
                                UpdateAnimation();
                                if (timeGettingAug >= intervalGetting * multiplier)
                                {
                                     
                                    // Steps fall due at 0, 0.15, 0.30 and 0.45 s. Steps 0 and 1
                                    // restart the Shoot frames and fire, step 2 only advances, and
                                    // step 3 ends the attack. Testing >= 3 first means
                                    // ShotPredictionPoints only sees index 0 or 1, the two
                                    // recorded points.
                                    if (multiplier >= 3)
                                    {
                                        damageCounter = 0;

                                        multiplier = 0;
                                        timeGettingAug = 0;
                                        shootingPreditions = false;
                                        EmptyPredictionPoints();
                                        PlayAnimation(RightWalk);
                                        ChangeAttackState(AttackState.Choosing, ActualState);

                                    }
                                    else if (multiplier < 2 )
                                    {
                                        PlayAnimation(Shoot);
                                        ShotPredictionPoints();

                                    }
                                    


                                    multiplier++;
                                }
                            }


                            break;

                        }

                    case AttackState.Attacking:
                        {
                            bodisitoB.velocity = new Vector2(0, 0);
                            shootCounter += Time.deltaTime;
                            framespeed = 2;
                            UpdateAnimation();
                            // Shots fall at shootCounter 0 and 0.2 s, and each restarts the Shoot
                            // frames. Past 0.39 s the branch returns to Choosing directly, without
                            // ChangeAttackState's resets.
                            if (shootCounter >= 0.2f * multiplier2)
                            {
                                PlayAnimation(Shoot);
                                ShootSimple();
                                multiplier2++;
                            }
                            if (shootCounter > 0.39f)
                            {
                                multiplier2 = 0;
                                shootCounter = 0;
                                PlayAnimation(RightWalk);
                                Attacks = AttackState.Choosing;
                            }
                            break;
                        }

                    case AttackState.Choosing:
                        shootCounter += Time.deltaTime;
                        if (shootCounter > 1.5)
                        {
                            shootCounter = 0;
                            if (NextAttack == AttackState.Sniping)
                            {
                                timeGettingAug = 0f;
                                gettingPositions = true;
                                EmptyPredictionPoints();
                            }
                            // Clearing loop lets the attack frames raise finnishedAnim when they
                            // wrap. Choosing sets it back only when the facing flips.
                            loop = false;
                            ChangeAttackState(NextAttack, ActualState);
                            // Int Random.Range excludes the maximum, so RandomValue is 0 to 30,
                            // and 16 of the 31 values queue Sniping. During knockback NextAttack
                            // stays as it was.
                            RandomValue = Random.Range(0, 30 + 1);

                            if (RandomValue <= 15 && GettingDamaged == false)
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

            else
            {
                // While dying, Update no longer sets velocity or fires; only the Destroys frames
                // advance. The object is removed once finnishedAnim reports the wrap past the last
                // frame. For example, 6 frames at framespeed 5 take 30 Update calls.
                UpdateAnimation();
                if (finnishedAnim)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    //Funciones de el scrip para realizar las funciones necesarias. 
    public void AssignRandomValues()
    {
        // Integer draws divided by 10 give 1.5 to 3.0 s of circling and a speed factor of 1.5 to
        // 2.5. RandomizerB(1) then picks left for 51 of its 101 values.
        timeMovingAround = Random.Range(15, 30 + 1);
        timeMovingAround /= 10;
        velocityMovAr = Random.Range(15, 25 + 1);
        velocityMovAr /= 10;
        RightOrLeft = RandomizerB(1);
        if (RightOrLeft <= 0.5f)
        {
            directionAround = "left";
        }
        else
        {
            directionAround = "right";
        }
        // During a knockback ChangeState ignores this, and the circling timer is reset anyway.
        ChangeState(State.Arrounding);
        timeMovingAroundAugm = 0;
    }


    public void ChangeAttackState(AttackState attack, State stado)
    {
        // Resets the sniping step counter, its clock, shooting flag and point list, and the
        // knockback timer. It leaves shootCounter, multiplier2, loop and the current frames to the
        // callers.
        Attacks = attack;
        damageCounter = 0f;
        multiplier = 0;
        timeGettingAug = 0f;
        shootingPreditions = false;
        EmptyPredictionPoints();
        DamageCounter = 0;
    }

    public void ChangeState(State stado)
    {
        // A running knockback locks ActualState: the request is dropped until Update clears
        // GettingDamaged.
        if (!GettingDamaged)
        {
            ActualState = stado;
            DamageCounter = 0;
        }
        if (ActualState == State.GettingDamaged)
        {
            GettingDamaged = true;
        }
    }


    public void PlayAnimation(Sprite[] sprites)
    {
        
        // Restarts the list at frame 0 and clears finnishedAnim. The next visible change comes
        // after framespeed more UpdateAnimation calls.
        ListToUse = sprites;
        spriteCounterer = 0;
        finnishedAnim = false;
        TotalListSprites = ListToUse.Length;
        CurrentSprite = 0;
         Debug.Log("ffffff");
    }
    public void UpdateAnimation()
    {
        spriteCounterer++;
        Debug.Log("urukhay");
        // Counts calls, not time. Every framespeed-th call shows the current frame and moves on,
        // so 4 frames at framespeed 2 take 8 calls per pass. At the end of the list it always
        // wraps to 0 and raises finnishedAnim only when loop is off.
        if (spriteCounterer % framespeed == 0)
        {
            Renderer.sprite = ListToUse[CurrentSprite];
            CurrentSprite++;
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
    //Forma mas rudimentaria de disparar, disparo recto.
    public void ShootSimple()
    {
        // Spawns 1.5 units ahead along the aim's up axis and orients the bullet with the aim
        // rather than straight at the player.
        Instantiate(Bullet, transform.position + RotacionBala * Vector3.up * 1.5f, RotacionBala);
    }
    //Forma de disparar un poco mas compleja, 4 disparos en base a la direccion del player.
    public void Shooting()
    {
        // Each time more than 0.5 s has built up, it fires four bullets along the player's
        // Octvector plus (i, i) for i = -2 to 1, normalized. It then steps the enemy 0.3 units
        // opposite that vector. The Bullet prefab must carry BulletScopeta.
        lapseBullets += 1 * Time.deltaTime;
        if (lapseBullets > 0.5f)
        {
            BulletShooted++;
            lapseBullets = 0;
            for (int i = -2; i < 2; i++)
            {
                Vector3 bulletoffset = new Vector3(i, i, 0);

                GameObject clon = Instantiate(Bullet, transform.position, transform.rotation);
                clon.GetComponent<BulletScopeta>().dir = (Player.GetComponent<PlayerScript>().Octvector + bulletoffset).normalized;
            }
            transform.position -= Player.GetComponent<PlayerScript>().Octvector.normalized * 0.3f;
        }
        if (lapseBullets >= 2)
        {
            BulletShooted = 0;
            lapseBullets = 0;
            Attacks = AttackState.Choosing;
        }
    }

    //Forma de disparar complejo, 1 bala en base a la posicion dada en el script.
    public void ShootComplex()
    {
        Instantiate(Bullet, transform.position + RotacionBala * Vector3.up * 1.5f, Quaternion.LookRotation(Vector3.forward, shootDirection));
    }

    //Randomizador de proposito general.
    public float RandomizerB(float valuetoRandomize)
    {

        // Draws an integer 0 to 100 and divides by 100 overall, scaled by the argument; an
        // argument of 1 gives 0.00 to 1.00 in 0.01 steps.
        valuetoRandomize = Random.Range(0, 100 + 1) * valuetoRandomize / 10;
        return valuetoRandomize / 10;
    }

    //Aplica daño y se destruye despues de cierto tiempo (Animacion).
    public void GetDamaged()
    {
        HealthPoints -= 1;
        if (HealthPoints <= 0)
        {
            // At zero health the death frames start with loop off, so finnishedAnim is raised
            // after one pass. The object is not destroyed here but in Update's dying branch.
            PlayAnimation(Destroys);
            destroying = true;
            loop = false;
        }
    }

    //Se mueve en circulos alrededor del player.
    public void MoveAround(string direction, float velocity, float timemoving)
    {
        timeMovingAroundAugm += Time.deltaTime;
        if (direction == "left")
        {
            // The aim's left and right axes are perpendicular to the line to the player, so the
            // enemy strafes around it at 4.5 to 7.5 units/s. Any other direction string leaves the
            // velocity unchanged.
            Vector3 rotatorius = RotacionBala * Vector3.left * velocity * 3;
            bodisitoB.velocity = new Vector2(rotatorius.x, rotatorius.y) ;
        }
        else if (direction == "right")
        {
            Vector3 rotatorius = RotacionBala * Vector3.right * velocity * 3;
            bodisitoB.velocity = new Vector2(rotatorius.x, rotatorius.y);
        }

        // The state is set directly rather than through ChangeState, and the next circling is
        // scheduled 2 s later. Since Moving stops calling MoveAround, one Invoke is queued per
        // cycle.
        if (timeMovingAroundAugm >= timeMovingAround)
        {
            timeGettingAug = 0f;
            ActualState = State.Moving;
            Invoke("AssignRandomValues", 2);
        }
    }

    //Predicciones de posicion del player.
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

    public void ShotPredictionPoints()
    {
        // Leads the player by the movement made since the point was recorded. With the player at
        // (4, 0), the point at (3, 0) and the enemy at (0, 0), the shot heads toward (5, 0).
        difference = Player.transform.position - PredictedPositions[multiplier];
        shootDirection = difference + Player.transform.position - transform.position;
        shootDirection.z = 0;
        ShootComplex();
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {//Para ahorrarme problemas, asigna una instruccion para cada una de las colliciones que este pueda tener.
     //Chocar con el slash, cambia de estado a getting damaged (agarra dano y se regresa hacia el player), detiene sus acciones (Ataque) y hace que la dinamica de ataque sea la default.
        if (collision.gameObject.tag == "Slash")
        {
            GetDamaged();
            // Knockback follows the player's Octvector at the moment of the hit. The later resets
            // send any running attack back to Choosing.
            DamagedDir = Player.GetComponent<PlayerScript>().Octvector.normalized;
            ChangeState(State.GettingDamaged);
            damageCounter = 0f;
            multiplier = 0;
            multiplier2 = 0;
            shootCounter = 0f;
            timeGettingAug = 0f;
            shootingPreditions = false;
            EmptyPredictionPoints();
            gettingPositions = false;
            ChangeAttackState(AttackState.Choosing, State.GettingDamaged);
        }
        //Si esta muy cerca del Player, se queda parado para dispararle sin problemas.
        if (collision.gameObject.tag == "Player")
        {
            // Stops the body only until Update assigns velocity again on its next run.
            bodisitoB.velocity = new Vector2(0, 0);
        }
    }

}
