/*
 * Runs per-scene scripted motion and triggers, keeping the first instance in the static _instance
 * and removing the component from any later one. Start reads the active scene name, gathers
 * enemies by tag into lists and, in AngelRoom, finds the tagged objects it will move. Update does
 * nothing while the player's PlayerScript reports GamePaused. In AngelRoom it shifts two
 * background layers with the player's MoveSpeed, bobs an energy ball, and raises and lowers two
 * battery cells in step with the Angel's AngelS state. Trigger contacts with this object's box
 * colliders make the elevator doors open or close, a finished close loads another scene by build
 * index, and in Dungeon the contacts also activate enemies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneGeneralControl : MonoBehaviour
{

    public GameObject Player;

    public GameObject ReferenceObject1;
    public GameObject ReferenceObject2;
    public GameObject ReferenceObject3;
    public GameObject[] BipedosInSceneA;
    public GameObject[] AraknasInSceneA;
    public GameObject[] EnjambresInSceneA;
    public List<GameObject> BipedosInScene;
    public List<GameObject> AraknasInScene;
    public List<GameObject> EnjambresInScene;

    private GameObject ObjectToMove1;
    private GameObject ObjectToMove2;
    private GameObject ObjectToMove3;
    private GameObject ObjectToMove4;
    private GameObject ObjectToMove5;

    private BoxCollider2D Collideraso;
    public Scene currentScene;
    public string sceneName;

    public BoxCollider2D[] CollidersRoom1;

    
    private float gigglerate;
    private float gigglerateLimit;
    private float timeOpeningDoors;
    private float timeOpeningDoorsLimit;
    private float VelocityOpenElevatorDoors;
    private float timeToBlockPlayer;
    private float timeToBlockPlayerLimit;
    private float bouncingVelovity;

    private int doorsDirectionSwitch;
    private int giggleSwitch;
    private int ElevatorRandomX;
    private int ElevatorRandomY;

    private bool openingDoors;
    private bool closingDoors;
    private bool openedDoors;
    private bool playerBlocked;
    private bool GiggeledU;
    


    float paralaxIntensity;

    bool AngelRoomBool;
    float floatup;
    float floatupLimit;
    float floatupIntensity;
    bool floatupBool;
    bool cellsUp;
    bool cellsDown;
    public bool cellsMovedThisPhase;
    float cellsVelocity;
    float cellsMovingTime;
    float cellsMovingTimeLimit;
    float cellsTimeEnd;
    float cellsTimeEndLimit;
    int cellsDirectionSwitch;

    public static SceneGeneralControl _instance;

    private void Awake()
    {
        // Destroy(this) removes only this component and leaves its GameObject. Once the stored
        // instance is destroyed, Unity's null comparison treats it as null, so a new one can
        // register.
        if (_instance != null)
        {
            Destroy(this);
            return;
        }
        _instance = this;
    }

    void Start()
    {
        currentScene = SceneManager.GetActiveScene();
        sceneName = currentScene.name;

        BipedosInSceneA = GameObject.FindGameObjectsWithTag("BipodeSnip");
        AraknasInSceneA = GameObject.FindGameObjectsWithTag("Arania");
        EnjambresInSceneA = GameObject.FindGameObjectsWithTag("Enjambre");

        // The lists are copies in array order; a tag with no matches gives an empty list.
        BipedosInScene = deArrayALista(BipedosInSceneA);
        AraknasInScene = deArrayALista(AraknasInSceneA);
        EnjambresInScene = deArrayALista(EnjambresInSceneA);








        openingDoors = false;
        closingDoors = false;
        openedDoors = false;
        GiggeledU = false;
        timeOpeningDoors = 0;
        timeOpeningDoorsLimit = 2f;
        VelocityOpenElevatorDoors = 0.6f;
        doorsDirectionSwitch = 1;
        timeToBlockPlayer = 0;
        timeToBlockPlayerLimit = 0.5f;

        paralaxIntensity = 0.01f;

        floatup = 0;
        floatupLimit = 0.5f;
        floatupIntensity = 0.005f;
        floatupBool = false;


        cellsUp = false;
        cellsDown = false;
        cellsMovedThisPhase = false;
        cellsVelocity = 0.6f;
        cellsDirectionSwitch = 1;
        cellsMovingTime = 0;
        cellsMovingTimeLimit = 1.6f;
        cellsTimeEnd = 0;
        cellsTimeEndLimit = 18;

        // In AngelRoom, ObjectToMove1 to 5 are the tagged buildings, ball and cells. In other
        // scenes, OnTriggerEnter2D assigns the first three to the elevator doors and the elevator
        // instead.
        if (sceneName == "AngelRoom") { AngelRoomBool = true;
            Debug.Log("angel room scene active");
            ObjectToMove1 = GameObject.FindGameObjectWithTag("BuildingsFront");
            ObjectToMove2 = GameObject.FindGameObjectWithTag("BuildingsBack");
            ObjectToMove3 = GameObject.FindGameObjectWithTag("EnergyBall");
            ObjectToMove4 = GameObject.FindGameObjectWithTag("BatteryLeftCell");
            ObjectToMove5 = GameObject.FindGameObjectWithTag("BatteryRightCell");
            ReferenceObject1 = GameObject.FindGameObjectWithTag("Angel");
        }
        Player = GameObject.FindGameObjectWithTag("Player");

        // Index order matters: OnTriggerEnter2D treats element 0 as the door-opening zone and
        // element 1 as the door-closing zone, so this object needs at least two BoxCollider2D
        // components.
        CollidersRoom1 = GetComponents<BoxCollider2D>();

        gigglerate = 0;
        giggleSwitch = 1;
        bouncingVelovity = 0.012f;

    }

    void Update()
    {

        if (!Player.GetComponent<PlayerScript>().GamePaused)
        {
            if (AngelRoomBool)
            {
                if (Player.GetComponent<PlayerScript>().MoveSpeed != Vector2.zero)
                {
                    // Parallax applies only below y 3.8: moving up with MoveSpeed.y at 1 raises
                    // the front layer by 0.01 and the back layer by 0.005 per frame.
                    if (Player.transform.position.y <= 3.8f)
                    {
                        ObjectToMove1.transform.position += new Vector3(0, Player.GetComponent<PlayerScript>().MoveSpeed.y*paralaxIntensity, 0);
                        ObjectToMove2.transform.position += new Vector3(0, Player.GetComponent<PlayerScript>().MoveSpeed.y * paralaxIntensity/2, 0);
                    }
                }
                // Every 0.5 s FlyUpSwitcher reverses the ball, which moves 0.005 per frame, so it
                // bobs up and down.
                floatup += Time.deltaTime;
                if (floatup >= floatupLimit)
                {
                    FlyUpSwitcher();
                    floatup = 0;
                }

                if (ReferenceObject1.GetComponent<AngelS>().BatteriesAlive >= 0) {

                    if (floatupBool == true)
                    {
                        ObjectToMove3.transform.position = ObjectToMove3.transform.position + Vector3.up * floatupIntensity;
                    }
                    else if (floatupBool == false)
                    {
                        ObjectToMove3.transform.position = ObjectToMove3.transform.position + Vector3.down * floatupIntensity;
                    }
                }

            
                // Starts the rise once per phase; this class never sets cellsMovedThisPhase back
                // to false.
                if (ReferenceObject1.GetComponent<AngelS>().AngelState == "Throne" &&  cellsDown == false &&  cellsUp == false && cellsMovedThisPhase == false)
                {
                    cellsUp = true;
                    cellsDown = false;
                    cellsDirectionSwitch = 1;
                    cellsMovedThisPhase = true;
                }

                if(ReferenceObject1.GetComponent<AngelS>().AngelState == "Throne") {
                    cellsTimeEnd += Time.deltaTime;
                    // Lowering begins at timeInTheThroneLimit minus 0.6 s of throne time; with a
                    // limit of 10 s it fires at 9.4 s.
                    if (cellsTimeEnd >= ReferenceObject1.GetComponent<AngelS>().timeInTheThroneLimit - cellsMovingTimeLimit + 1)
                    {
                        cellsDown = true;
                        cellsTimeEnd = 0;
                    }
                }


                // Each move lasts 1.6 s at 0.6 units per second, about 0.96 units. Afterwards the
                // direction is fixed at -1, so a rise is followed by an equal descent.
                if ((cellsUp == true || cellsDown == true))
                {
                    Debug.Log("Cells moving");
                    ObjectToMove4.transform.position = ObjectToMove4.transform.position + new Vector3(0, Time.deltaTime * cellsVelocity * cellsDirectionSwitch, 0);
                    ObjectToMove5.transform.position = ObjectToMove5.transform.position + new Vector3(0, Time.deltaTime * cellsVelocity * cellsDirectionSwitch, 0);
                    cellsMovingTime += Time.deltaTime;
                    if (cellsMovingTime >= cellsMovingTimeLimit)
                    {
                        cellsUp = false;
                        cellsDown = false;
                        cellsDirectionSwitch = -1;
                        cellsMovingTime = 0;
                    }
                    
                }
        }


            

            
            

            
            // Each door slides 0.6 units per second for 2 s, about 1.2 units. With
            // doorsDirectionSwitch at 1 the left door goes left and the right door goes right; -1
            // reverses this to close them.
            if (openingDoors == true || closingDoors == true)
            {
                timeOpeningDoors += Time.deltaTime;
                ObjectToMove1.transform.position = ObjectToMove1.transform.position - new Vector3(Time.deltaTime * VelocityOpenElevatorDoors * doorsDirectionSwitch, 0, 0);
                ObjectToMove2.transform.position = ObjectToMove2.transform.position + new Vector3(Time.deltaTime * VelocityOpenElevatorDoors * doorsDirectionSwitch, 0, 0);


                if(closingDoors == true)
                {
                    // While closing, the player is moved to z 1.02, movement is blocked and the
                    // elevator shakes until the scene loads.
                    Player.transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, 1.02f);
                    Player.GetComponent<PlayerScript>().BlockMovement = true;
                    GiggleTheThing(ObjectToMove3);
                    GiggeledU = true;

                    if (timeOpeningDoors >= timeOpeningDoorsLimit)
                    {
                        // Only Dungeon and Street load another scene, by build index 2 and 1. This
                        // check repeats every frame past the limit until the load happens.
                        if (sceneName == "Dungeon")
                        {
                            SceneManager.LoadScene(2);
                        }
                        if (sceneName == "Street")
                        {
                            SceneManager.LoadScene(1);
                        }
                    }
                }

                // Opening ends after 2 s and resets the timer; closing never reaches this reset.
                if (timeOpeningDoors >= timeOpeningDoorsLimit && closingDoors == false)
                {
                    timeOpeningDoors = 0;
                    openingDoors = false;
                    closingDoors = false;

                }
            }
        }


    }

    public List<GameObject> deArrayALista(GameObject[] array)
    {
        List<GameObject> lista = new List<GameObject>();
        foreach(GameObject objeto in array)
        {
            lista.Add(objeto);
        }
        return lista;
    }

    public void FlyUpSwitcher()
    {
        if (floatupBool==true)
        {
            floatupBool = false;
        }
        else if (floatupBool==false)
        {
            floatupBool = true;
        }
    }

    /// <summary>
    /// Alternates the sign of a small offset every gigglerateLimit seconds. New random steps are
    /// rolled only while the sign is -1, so the following +1 step reuses them and undoes the
    /// previous move; the first step uses the initial zero values and does not move.
    /// </summary>
    public void GiggleTheThing(GameObject thing)
    {
        if (giggleSwitch <= 0)
        {
            // Integer Random.Range excludes the upper bound, giving steps from -2 to 2, each worth
            // 0.012 units.
            ElevatorRandomX = UnityEngine.Random.Range(-2, 3);
            ElevatorRandomY = UnityEngine.Random.Range(-2, 3);
        }
        gigglerate += Time.deltaTime;
         
        if (gigglerate >= gigglerateLimit) 
        { 
            Vector3 shake = new Vector3(ElevatorRandomX*bouncingVelovity, ElevatorRandomY*bouncingVelovity, 0);
            thing.transform.position += shake * giggleSwitch;
            giggleSwitch *= -1;
            gigglerate = 0;
        }

    }
    void OnTriggerEnter2D(Collider2D collision) 
    {
        
        if (collision.gameObject.tag == "Player")
        {

           

            if (sceneName == "Street" || sceneName == "Dungeon")
            {
                // The doors open once per scene load, since openedDoors is never cleared; the
                // player must have a CapsuleCollider2D.
                if (CollidersRoom1[0].IsTouching(Player.gameObject.GetComponent<CapsuleCollider2D>()) && openedDoors == false)
                {
                    ObjectToMove1 = GameObject.FindGameObjectWithTag("ElevatorLeftDoor");
                    ObjectToMove2 = GameObject.FindGameObjectWithTag("ElevatorRigthDoor");
                    openingDoors = true;
                    openedDoors = true;
                }
            }
            // Closing cannot start while the doors are still opening, and this check runs in every
            // scene, not only Street and Dungeon.
            if (CollidersRoom1[1].IsTouching(Player.gameObject.GetComponent<CapsuleCollider2D>()) && openingDoors == false)
            {
                doorsDirectionSwitch = -1;
                closingDoors = true;

                ObjectToMove3 = GameObject.FindGameObjectWithTag("Elevator");
                gigglerateLimit = 0.05f;
            }
            if (sceneName == "AngelRoom")
            {

            }

            if (sceneName == "Dungeon")
            {
                Debug.Log("DungeonsScene");
                if (CollidersRoom1[0].IsTouching(Player.gameObject.GetComponent<CapsuleCollider2D>()))
                {
                    Debug.Log("Bicho Activado");
                    Debug.Log(AraknasInSceneA[0].gameObject.name);
                    // Needs at least two Arania-tagged objects with Araknoid and one
                    // BipodeSnip-tagged object with BipedoideFranco.
                    AraknasInScene[0].GetComponent<Araknoid>().EnemyActivated = true;
                    AraknasInScene[1].GetComponent<Araknoid>().EnemyActivated = true;
                    BipedosInScene[0].GetComponent<BipedoideFranco>().EnemyActivated = true;
                }
            }
        }
    }
}
