/*
 * Spawns a swarm of spider objects and steers it toward the player. Every frame each spider creeps
 * toward the player and has its Rigidbody2D velocity cleared. In Normal mode one chosen spider
 * also runs a three-phase zigzag (sidestep, dash, opposite sidestep), and a second spider runs the
 * same pattern 0.05 s later with its own timer and side. When araknasDestroyed reaches the
 * starting count, the swarm destroys its spiders and then itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnjambreS : MonoBehaviour {

    public GameObject Player;
    public GameObject Arakna;
    public GameObject Aranabots;

    public int NumberOfAraknas;

    /// <summary>
    /// Compared against AraknasInicial on every frame to decide when the swarm is torn down.
    /// </summary>
    public int araknasDestroyed;
    public int AraknasInicial;

    string TipoDeEnjambre;

    /// <summary>
    /// LastArakna and lastest hold indices into this list; Update strikes off the spiders that have
    /// died and keeps LastArakna inside it.
    /// </summary>
    public List<GameObject> Araknas;
    public int LastArakna;

    Vector2 directionLast;
    public int lastest; //El ultimo arakna en moverse
    Vector2 nextPos;

    /// <summary>
    /// Seconds spent in the current phase of MoveLastArakna; timemoveX plays the same role for
    /// MoveLastEstArakna.
    /// </summary>
    float timemove;//Limitar tiempo del movimientoi

    float timemoveX;
    float timemoveLimit;
    float velocity;
    float AngleDistance;
    float ForwardDistance;
    float EveryAraknaVelocity;
    /// <summary>
    /// A ±1 multiplier on the sidestep, flipped after the dash so that the two sidesteps go to
    /// opposite sides.
    /// </summary>
    public int switcherAngle; //Switcher del angulo

    public int switcherAngleX; //Switcher del angulo

    public int lastAraknaPhase;//Switcher de fases

    public int lastestAraknaphase;

    public int lastAraknaPhaseX;

    bool Switched;

    bool lastAraknaMoving;
    bool lastestAraknaMoving;

    // Use this for initialization
    void Start () {

        TipoDeEnjambre = "Normal";
        NumberOfAraknas = 6;
        AraknasInicial = NumberOfAraknas;
        araknasDestroyed = 0;
        NuevoEnjambreConXArañas(NumberOfAraknas);

        LastArakna = 0;
        lastAraknaPhaseX = 0;


        lastest = 0;

        timemove = 0;
        timemoveLimit = .15f;
        velocity = 2;
        switcherAngle = 1;
        switcherAngleX = -1;
        AngleDistance = 4;
        ForwardDistance = 3;
        EveryAraknaVelocity = 3;
    }
	
	// Update is called once per frame
	void Update () {

        // A spider that a blast set off dies without striking itself off: it is struck off and
        // counted here.
        araknasDestroyed += Araknas.RemoveAll(arakna => arakna == null);
        if (LastArakna >= Araknas.Count)
        {
            LastArakna = 0;
        }

        if (araknasDestroyed >= AraknasInicial)
        {
            Debug.LogWarning("Enjambre destruido");
            // Null entries are skipped, so spiders that are already destroyed are not destroyed
            // again.
            for (int i = 0; i<=Araknas.Count - 1; i++)
            {
                if (Araknas[i] != null)
                {
                    Destroy(Araknas[i]);
                }
            }
            Destroy(gameObject);
            CancelInvoke();
        }
        for (int i = 0; i<= Araknas.Count-1; i++)
        {
            // The base drift is velocity / EveryAraknaVelocity = 2/3 units per second straight at
            // the player, and it applies to every spider, including the two doing the zigzag.
            Araknas[i].transform.position += (Player.transform.position - Araknas[i].transform.position).normalized * velocity/EveryAraknaVelocity * Time.deltaTime;
            // Zeroing the physics velocity stops collisions from adding motion of their own; all
            // movement comes from the transform writes.
            Araknas[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        if (TipoDeEnjambre == "Normal")
        {

            if (araknasDestroyed < AraknasInicial)
            {
                Debug.Log("araknasDestroyed: " + araknasDestroyed);
                MoveLastArakna();
                // Invoke delays the second spider's step by 0.05 s; a new call is queued every
                // frame, so that spider moves once per frame, just behind the first.
                Invoke("MoveLastEstArakna", .05f);
            } 
        }else if (TipoDeEnjambre == "Acorralador")
        {
            
        }

    }


    public void MoveLastArakna()
    {
        
        timemove += Time.deltaTime;


        // Phase 0 moves along the unit vector to the player plus its perpendicular scaled by
        // AngleDistance, so the sidestep is 4 times the forward part. Example: with the player
        // straight to the right the direction is (1, 0) + (0, 4)·switcherAngle, moved at velocity
        // 2 for 0.15 s.
        if (timemove <= timemoveLimit && lastAraknaPhase == 0)
        {
            Araknas[LastArakna].transform.position += ((Player.transform.position - Araknas[LastArakna].transform.position).normalized + NormalVectorArakna((Player.transform.position - Araknas[LastArakna].transform.position).normalized * AngleDistance) * switcherAngle) * velocity * Time.deltaTime;
        }else if (timemove >= timemoveLimit && lastAraknaPhase ==0)
        {
            // Resetting here lets the next phase's check run in the same call with timemove at 0.
            timemove = 0;
            lastAraknaPhase++;
        }


        if (timemove <= timemoveLimit && lastAraknaPhase == 1)
        {
            // Phase 1 is a straight dash at ForwardDistance × velocity = 6 units per second.
            Araknas[LastArakna].transform.position += (Player.transform.position - Araknas[LastArakna].transform.position).normalized * ForwardDistance * velocity * Time.deltaTime;
        }else if (timemove >= timemoveLimit && lastAraknaPhase == 1)
        {
            // Flipping here makes phase 2 sidestep to the opposite side from phase 0, which
            // produces the zigzag.
            SwitchAngleMov();
            timemove = 0;
            lastAraknaPhase++;
        }

        if (timemove <= timemoveLimit && lastAraknaPhase == 2)
        {
            Araknas[LastArakna].transform.position += ((Player.transform.position - Araknas[LastArakna].transform.position).normalized + NormalVectorArakna((Player.transform.position - Araknas[LastArakna].transform.position).normalized * AngleDistance) * switcherAngle) * velocity * Time.deltaTime;
        }
        else if (timemove >= timemoveLimit && lastAraknaPhase == 2)
        {
            // After a full cycle the spider farthest from the player becomes the mover, so
            // stragglers are the ones that close in.
            LastArakna = WichIsTheFarestArakna();
            timemove = 0;
            lastAraknaPhase = 0;
            
        }

    }

    public void MoveLastEstArakna()
    {
        // The second mover is the entry just before LastArakna in the list, clamped to index 0.
        lastest = LastArakna - 1;
        if (lastest < 0)
        {
            lastest = 0;
        }
        timemoveX += Time.deltaTime;

        if (timemoveX <= timemoveLimit && lastAraknaPhaseX == 0)
        {

            
            Araknas[lastest].transform.position += ((Player.transform.position - Araknas[lastest].transform.position).normalized + NormalVectorArakna((Player.transform.position - Araknas[lastest].transform.position).normalized * AngleDistance) * switcherAngleX) * velocity * Time.deltaTime;
        }
        else if (timemoveX >= timemoveLimit && lastAraknaPhaseX == 0)
        {
            timemoveX = 0;
            lastAraknaPhaseX++;
            // This spider's side flips after the first sidestep rather than after the dash, and
            // switcherAngleX starts at -1, so its pattern differs from the lead's.
            SwitchAngleMovX();
        }

        if (timemoveX <= timemoveLimit && lastAraknaPhaseX == 1)
        {
            Araknas[lastest].transform.position += (Player.transform.position - Araknas[lastest].transform.position).normalized * ForwardDistance * velocity * Time.deltaTime;
        }
        else if (timemoveX >= timemoveLimit && lastAraknaPhaseX == 1)
        {
            timemoveX = 0;
            lastAraknaPhaseX++;
        }

        if (timemoveX <= timemoveLimit && lastAraknaPhaseX == 2)
        {
            Araknas[lastest].transform.position += ((Player.transform.position - Araknas[lastest].transform.position).normalized + NormalVectorArakna((Player.transform.position - Araknas[lastest].transform.position).normalized * AngleDistance) * switcherAngleX) * velocity * Time.deltaTime;
        }
        else if (timemoveX >= timemoveLimit && lastAraknaPhaseX == 2)
        {
            lastest = WichIsTheSecondFarestArakna();
            timemoveX = 0;
            lastAraknaPhaseX = 0;

        }
    }

    public void SwitchAngleMov()
    {
        switcherAngle *= -1;
    }
    public void SwitchAngleMovX()
    {
        switcherAngleX *= -1;
    }

    public void SetLastArakna()
    {
        // Round-robin: advances the index and wraps to 0 when it reaches the list length.
        LastArakna += 1;
        if (Araknas.Count == LastArakna)
        {
            LastArakna = 0;
        }
    }

    public void SetLastestArakna()
    {
        lastest = LastArakna - 1;
        // Clamps to index 0 when LastArakna is the first entry.
        if(lastest <= 0)
        {
            lastest = 0;
        }
    }

    public int WichIsTheFarestArakna()
    {
        int id = 0;
        float DistanceTest=0;
        float MaxDistance=0;

        for (int i = 0; i<= Araknas.Count - 1; i++)
        {
            DistanceTest = (Player.transform.position - Araknas[i].transform.position).magnitude;
            // Using >= makes a tie go to the later index; an empty list returns 0.
            if(DistanceTest >= MaxDistance)
            {
                MaxDistance = DistanceTest;
                id = i;
            }
        }


        return id;
    }

    public int WichIsTheSecondFarestArakna()
    {
        int FarestAraknaID = 0;
        int id = 0;
        float DistanceTest=0;
        float MaxDistance=0;
        float SecondDistance=0;

        // A new maximum hands the old one down to second place; a distance between the two takes
        // second place itself. Example: distances 3, 5, 8 and 8, 3, 5 both return the 5.
        for (int i = 0; i<= Araknas.Count - 1; i++)
        {
            DistanceTest = (Player.transform.position - Araknas[i].transform.position).magnitude;
            if(DistanceTest >= MaxDistance)
            {
                SecondDistance = MaxDistance;
                MaxDistance = DistanceTest;
                id = FarestAraknaID;
                FarestAraknaID = i;
            }
            else if(DistanceTest >= SecondDistance)
            {
                SecondDistance = DistanceTest;
                id = i;
            }
        }

        return id;
    }

    public Vector3 NormalVectorArakna(Vector3 VectorO)
    {

        // Rotates 90° counter-clockwise in the plane: (x, y) becomes (-y, x), so (4, 0) becomes
        // (0, 4). The length is kept, which means the input's scale sets the sidestep size.
        VectorO = new Vector3(-VectorO.y, VectorO.x, 0);

        return VectorO;
    }

    public void NuevoEnjambreConXArañas(int howMany)
    {
        int someId = Random.Range(0,99999);
        // Spider i is placed i units along both axes from the swarm, so the spiders start on a
        // diagonal. Names join one random number per swarm with the index as text; 123 and 4 give
        // "AraknaID: 1234".
        for(int i = 0;  i< howMany; i++)
        {
            Araknas.Add(Instantiate(Arakna, new Vector3(this.transform.position.x + i, this.transform.position.y + i), this.transform.rotation));
            Araknas[i].name = "AraknaID: " + someId + i;
            Araknas[i].GetComponent<AraknaS>().Enjambre = gameObject;
        }
    }
}
