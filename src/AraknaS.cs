/*
 * A swarm member that, on touching the player, stops, explodes and updates its swarm's
 * bookkeeping. The exploding flag makes both the slash and player branches run only before the
 * first explosion. Slash hits record the player's Octvector direction and mark the enemy as
 * damaged.
 */
using System.Collections.Generic;
using UnityEngine;

public class AraknaS : Araknoid
{

    public GameObject Enjambre;
    // Use this for initialization
    void Start()
    {
        Bodisito = GetComponent<Rigidbody2D>();
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Slash" && !exploding)
        {
            DamageDirecton = Player.GetComponent<PlayerScript>().Octvector.normalized;
            Damaged = true;
        }

        if (collision.gameObject.tag == "Player" && !exploding)
        {
            Bodisito.velocity = new Vector2(0, 0);
            Exploding();
            exploding = true;

            // The swarm's LastArakna is read and lowered by one, clamped at zero; for example, 3
            // becomes 2 and 0 stays 0.
            int LastArakna = Enjambre.GetComponent<EnjambreS>().LastArakna;
            LastArakna--;
            if(LastArakna <=0)
            {
                LastArakna = 0;
            }

            Enjambre.GetComponent<EnjambreS>().araknasDestroyed += 1;
            // The lowered count is written back, and this object is removed from the swarm's
            // Araknas list, only while araknasDestroyed has not passed AraknasInicial.
            if (Enjambre.GetComponent<EnjambreS>().araknasDestroyed <= Enjambre.GetComponent<EnjambreS>().AraknasInicial)
            {
                Enjambre.GetComponent<EnjambreS>().LastArakna = LastArakna;
                Enjambre.GetComponent<EnjambreS>().Araknas.Remove(gameObject);
            }

            



        }
    }
}
