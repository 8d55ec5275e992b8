/*
 * Plays the Dungeon and Street scenes frame by frame through Play and checks the spider enemies
 * (Araknoid, and AraknaS within the EnjambreS swarm), the shooters (Bipedoide, BipedoideEscopeta,
 * BipedoideFranco) and their bullets. Most tests first call SetActive(false) on the enemies they
 * do not test, so that one kind is checked at a time. Checks read positions, component flags and
 * what FindGameObjectsWithTag returns, and `x == null` on a game object is true once it has been
 * destroyed. Two tests send Console.Error into a StringWriter and require that no "Exception" text
 * was written during their frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static GameObject Player => Play.Find("Player");

    /// <summary>
    /// Full 3D distance between the two transforms' positions, z included.
    /// </summary>
    static float Distance(GameObject a, GameObject b) => (a.transform.position - b.transform.position).magnitude;

    [Fact]
    public void SpiderHopsTowardThePlayerDiesToASlashAndExplodesOnThePlayer()
    {
        Play.Load("Dungeon");
        Play.Find("BipedoideFranco").SetActive(false);
        var spiders = GameObject.FindGameObjectsWithTag("Arania");
        // The first two spiders the tag lookup returns: one is left to hop and is slashed, the
        // other is moved next to the player to explode.
        GameObject hopper = spiders[0], bomber = spiders[1];
        float start = Distance(hopper, Player);
        Play.Frames(180);
        Assert.True(Distance(hopper, Player) < start - 1);
        Vector3 facing = hopper.GetComponent<Araknoid>().rotacion * Vector3.up;
        Vector3 toPlayer = (Player.transform.position - hopper.transform.position).normalized;
        // rotacion * up is the spider's facing. A dot product of the x and y parts above 0.8 puts
        // it within about 37 degrees of the direction to the player, since cos 37° ≈ 0.8.
        Assert.True(facing.x * toPlayer.x + facing.y * toPlayer.y > 0.8f);

        Play.Slash(hopper);
        Play.Frames(1);
        // A slash takes one frame to start the destroy. The Destroys sprite shows within five more
        // frames, and the spider is gone within twenty after that.
        Assert.True(hopper.GetComponent<Araknoid>().destroying);
        Play.Frames(5);
        Assert.StartsWith("Destroys", hopper.GetComponent<SpriteRenderer>().sprite.name);
        Play.Frames(20);
        Assert.True(hopper == null);

        // Placed 1.5 units from the player, the bomber shows its circle on the next frame. It
        // still exists 17 frames after being placed and is gone by frame 20, when the Boom
        // prefab's clone (named by Instantiate's "(Clone)" suffix) carries the Explosion tag.
        bomber.transform.position = Player.transform.position + new Vector3(1.5f, 0, 0);
        Play.Frames(1);
        var circle = bomber.GetComponent<Araknoid>().Mycircle;
        Assert.True(circle.activeSelf);
        Play.Frames(16);
        Assert.False(bomber == null);
        Play.Frames(3);
        Assert.True(bomber == null);
        var boom = GameObject.FindGameObjectWithTag("Explosion");
        Assert.Equal("Boom(Clone)", boom.name);
        // The blast is still there 75 frames after it was found and gone within 81.
        Play.Frames(75);
        Assert.NotNull(Play.Find("Boom(Clone)"));
        Play.Frames(6);
        Assert.Null(Play.Find("Boom(Clone)"));
    }

    [Fact]
    public void BulletsKillSpidersAndABoomSetsOffTheSpidersItTouches()
    {
        Play.Load("Dungeon");
        var franco = Play.Find("BipedoideFranco");
        franco.SetActive(false);
        Play.Frames(1);
        var spiders = GameObject.FindGameObjectsWithTag("Arania");
        // With an identity rotation the bullet flies along +y (see the last test), so placed 3
        // units below the spider it hits it within 12 frames.
        Object.Instantiate(franco.GetComponent<BipedoideFranco>().Bullet, spiders[0].transform.position + new Vector3(0, -3, 0), Quaternion.identity);
        Play.Frames(12);
        Assert.True(spiders[0].GetComponent<Araknoid>().destroying);
        Play.Frames(20);
        Assert.True(spiders[0] == null);

        // The engine's Instantiate copies the spider's hierarchy and wakes the copies, giving a
        // third live spider at (-8, 8).
        var third = Object.Instantiate(spiders[1], new Vector3(-8, 8, 0), Quaternion.identity);
        spiders[1].transform.position = Player.transform.position + new Vector3(1.5f, 0, 0);
        Play.Frames(20);
        var boom = GameObject.FindGameObjectWithTag("Explosion");
        // Moved 2.5 units from the blast a frame after it appears, the third spider must start
        // exploding, which shows the blast reaches at least that far.
        third.transform.position = boom.transform.position + new Vector3(2.5f, 0, 0);
        Play.Frames(1);
        Assert.True(third.GetComponent<Araknoid>().exploding);
        Assert.True(third.GetComponent<Araknoid>().Mycircle.activeSelf);
        Play.Frames(19);
        Assert.True(third == null);
        // Two explosions exist at this point: the first spider's and the third's.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Explosion").Length);

        // A spider that the boss spawns on a Boom gets its Start before the blast sets it off.
        Play.Load("AngelRoom");
        Play.Frames(1);
        var angel = Play.Get<AngelS>("Angel");
        angel.StateSwitcher("Throne");
        // Waits on the throne until spawningRate reaches 0.4, for at most 600 frames.
        for (int i = 0; i < 600 && angel.spawningRate < 0.4f; i++) Play.Frames(1);
        foreach (var spawn in new[] { "SpawnLeft", "SpawnRight" })
            Object.Instantiate(angel.SpiderbotOriginal.GetComponent<Araknoid>().Boom, Play.Find(spawn).transform.position, Quaternion.identity);
        var log = new StringWriter();
        // Anything written to standard error from here on ends up in log, which is checked for
        // "Exception" below.
        System.Console.SetError(log);
        // Steps until a spider with the Arania tag exists, for at most 60 frames.
        for (int i = 0; i < 60 && GameObject.FindGameObjectWithTag("Arania") == null; i++) Play.Frames(1);
        Assert.True(GameObject.FindGameObjectWithTag("Arania").GetComponent<Araknoid>().exploding);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void SwarmSpawnsOnADiagonalCreepsAndZigzagsAndGoesOnceAsManyHaveExplodedAsItStartedWith()
    {
        Play.Load("Street");
        Play.Find("Bipedoide").SetActive(false);
        Play.Find("BipedoideEscopeta").SetActive(false);
        Play.Frames(1);
        var swarm = Play.Get<EnjambreS>("Enjambre");
        var spiders = swarm.Araknas.ToList();
        Assert.Equal(6, spiders.Count);
        for (int i = 0; i < spiders.Count; i++)
            Assert.InRange((spiders[i].transform.position - new Vector3(4 + i, -9 + i, 0)).magnitude, 0, 0.2f);

        var before = spiders.Select(s => Distance(s, Player)).ToList();
        var moved = spiders.Select(s => s.transform.position).ToList();
        Play.Frames(60);
        var after = spiders.Select(s => Distance(s, Player)).ToList();
        Assert.All(Enumerable.Range(0, 6), i => Assert.True(after[i] < before[i] - 0.5f));
        // Sorted distances moved in 60 frames: the shortest must be 0.6 to 0.7, and the two
        // longest over 1.5, so the spiders do not all move the same way.
        var travelled = spiders.Select((s, i) => (s.transform.position - moved[i]).magnitude).OrderBy(d => d).ToList();
        Assert.InRange(travelled[0], 0.6f, 0.7f);
        Assert.True(travelled[4] > 1.5f && travelled[5] > 1.5f);

        var slashed = swarm.Araknas[0].GetComponent<AraknaS>();
        Play.Slash(slashed.gameObject);
        Play.Frames(1);
        Assert.True(slashed.Damaged);

        // The player walks into a spider: it explodes and is struck off the swarm.
        var first = swarm.Araknas[0];
        Player.transform.position = first.transform.position;
        Play.Frames(1);
        Assert.True(first.GetComponent<AraknaS>().exploding);
        Assert.True(first.GetComponent<AraknaS>().Mycircle.activeSelf);
        // The spider is counted and taken off Araknas as soon as it starts exploding, not when it
        // is destroyed.
        Assert.Equal(1, swarm.araknasDestroyed);
        Assert.Equal(5, swarm.Araknas.Count);
        Play.Frames(20);
        Assert.True(first == null);
        Assert.NotNull(Play.Find("Boom(Clone)"));

        // The spiders that its blast sets off are struck off and counted once they are dead.
        Play.Frames(20);
        Assert.All(swarm.Araknas, s => Assert.True(s != null));
        // Once these explosions are over, counted plus listed must still make the six the swarm
        // started with.
        Assert.Equal(6, swarm.araknasDestroyed + swarm.Araknas.Count);

        // The player walks into the rest; once as many are gone as it started with, the swarm goes.
        var log = new StringWriter();
        System.Console.SetError(log);
        for (int i = 0; i < 300 && swarm != null; i++)
        {
            // If every remaining spider is already exploding, next is null; the player then stays
            // put and frames keep running.
            var next = swarm.Araknas.FirstOrDefault(s => !s.GetComponent<AraknaS>().exploding);
            if (next != null) Player.transform.position = next.transform.position;
            Play.Frames(1);
        }
        // swarm == null means the EnjambreS component has been destroyed; 300 frames is the limit
        // on the wait.
        Assert.True(swarm == null);
        Play.Frames(20);
        Assert.All(spiders, s => Assert.True(s == null));
        Assert.DoesNotContain("Exception", log.ToString());
    }

    // Slashes the shooter until it is gone, checking that each slash knocks it back, and returns
    // how many slashes that took.
    static int SlashToDeath(GameObject shooter)
    {
        int hits = 0;
        while (shooter != null && hits < 20)
        {
            // Aims at the shooter and waits one frame before slashing. The cap of 20 hits ends the
            // loop if the shooter never dies.
            Play.Aim(shooter.transform.position);
            Play.Frames(1);
            Play.Slash(shooter);
            hits++;
            Play.Frames(2);
            if (shooter != null)
            {
                Vector2 knock = shooter.GetComponent<Rigidbody2D>().velocity;
                Vector3 away = shooter.transform.position - Player.transform.position;
                // Two frames after a slash the knockback speed must be 1.5 to two places, pointing
                // away from the player (positive dot product of the x and y parts).
                Assert.Equal(1.5f, knock.magnitude, 2);
                Assert.True(knock.x * away.x + knock.y * away.y > 0);
            }
            Play.Frames(60);
        }
        return hits;
    }

    [Fact]
    public void ShootersKeepTheirRangeFireBurstsAndDieToSlashes()
    {
        Play.Load("Street");
        Play.Find("Enjambre").SetActive(false);
        Play.Find("BipedoideEscopeta").SetActive(false);
        var bipedoide = Play.Find("Bipedoide");
        Play.Frames(1);
        bipedoide.transform.position = new Vector3(0, -10, 0);
        Play.Frames(40);
        // Placed 10 units below, the shooter closes to 8 units within 40 frames; placed 3 below,
        // it backs off to about 3.5. The precision argument rounds both values first: 0 places for
        // 8, 1 place for 3.5.
        Assert.Equal(8, Distance(bipedoide, Player), 0);
        bipedoide.transform.position = new Vector3(0, -3, 0);
        Play.Frames(15);
        Assert.Equal(3.5f, Distance(bipedoide, Player), 1);
        // A set collects each bullet once even though it is found again on later frames, since
        // GameObject keeps reference equality for Equals and GetHashCode; 120 frames must give 4
        // to 6 bullets.
        var shots = new System.Collections.Generic.HashSet<GameObject>();
        for (int i = 0; i < 120; i++)
        {
            Play.Frames(1);
            shots.UnionWith(GameObject.FindGameObjectsWithTag("Bullet"));
        }
        Assert.InRange(shots.Count, 4, 6);
        Assert.Equal(10, SlashToDeath(bipedoide));

        // The scene is reloaded so the shotgun shooter starts fresh, with the other enemies
        // switched off.
        Play.Load("Street");
        Play.Find("Enjambre").SetActive(false);
        Play.Find("Bipedoide").SetActive(false);
        Assert.Equal(10, SlashToDeath(Play.Find("BipedoideEscopeta")));
    }

    // Slashed while it circles, a shooter stops circling, and circles again later.
    static void CirclesAgainAfterASlash(GameObject shooter, System.Func<bool> circling)
    {
        // Waits up to 300 frames for circling to start. After a slash, 10 frames must show it
        // stopped, and up to 300 more must show it circling again.
        for (int i = 0; i < 300 && !circling(); i++) Play.Frames(1);
        Assert.True(circling());
        Play.Slash(shooter);
        Play.Frames(10);
        Assert.False(circling());
        for (int i = 0; i < 300 && !circling(); i++) Play.Frames(1);
        Assert.True(circling());
    }

    [Fact]
    public void ShootersSlashedWhileCirclingCircleAgain()
    {
        Play.Load("Street");
        Play.Find("Enjambre").SetActive(false);
        var bipedoide = Play.Get<Bipedoide>("Bipedoide");
        var escopeta = Play.Get<BipedoideEscopeta>("BipedoideEscopeta");
        CirclesAgainAfterASlash(bipedoide.gameObject, () => bipedoide.ActualState == Bipedoide.State.Arrounding);
        CirclesAgainAfterASlash(escopeta.gameObject, () => escopeta.ActualState == BipedoideEscopeta.State.Arrounding);

        Play.Load("Dungeon");
        // The Dungeon spiders are switched off so that only Franco acts.
        foreach (var spider in GameObject.FindGameObjectsWithTag("Arania")) spider.SetActive(false);
        var franco = Play.Get<BipedoideFranco>("BipedoideFranco");
        CirclesAgainAfterASlash(franco.gameObject, () => franco.ActualState == BipedoideFranco.State.Arrounding);
    }

    [Fact]
    public void FrancoFlipsAnimatesObeysEnemyActivatedAndPlaysItsDestroysBeforeDying()
    {
        Play.Load("Dungeon");
        foreach (var spider in GameObject.FindGameObjectsWithTag("Arania")) spider.SetActive(false);
        var franco = Play.Find("BipedoideFranco");
        Play.Frames(30);
        // After 30 frames Franco's x scale is -2 with a LeftWalk sprite. With the player moved 5
        // units to its left it becomes 2 with a RightWalk sprite.
        Assert.Equal(-2, franco.transform.localScale.x);
        Assert.StartsWith("LeftWalk", franco.GetComponent<SpriteRenderer>().sprite.name);
        Player.transform.position = franco.transform.position + new Vector3(-5, 0, 0);
        Play.Frames(30);
        Assert.Equal(2, franco.transform.localScale.x);
        Assert.StartsWith("RightWalk", franco.GetComponent<SpriteRenderer>().sprite.name);

        var script = franco.GetComponent<BipedoideFranco>();
        script.EnemyActivated = false;
        // With EnemyActivated false and its velocity zeroed, Franco must neither move nor fire for
        // 200 frames.
        franco.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Vector3 still = franco.transform.position;
        Play.Frames(200);
        Assert.Equal(still, franco.transform.position);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        script.EnemyActivated = true;

        // Four slashes 10 frames apart leave Franco alive. The fifth starts the destroy in one
        // frame, and within 40 frames the Destroys sprite must have shown and Franco be gone.
        for (int i = 0; i < 4; i++) { Play.Slash(franco); Play.Frames(10); }
        Assert.False(script.destroying);
        Play.Slash(franco);
        Play.Frames(1);
        Assert.True(script.destroying);
        bool shown = false;
        for (int i = 0; i < 40 && franco != null; i++)
        {
            shown |= franco.GetComponent<SpriteRenderer>().sprite.name.StartsWith("Destroys");
            Play.Frames(1);
        }
        Assert.True(shown);
        Assert.True(franco == null);
    }

    [Fact]
    public void BulletsFlyAlongTheirUpAndDieOnThePlayerOrAWall()
    {
        Play.Load("Dungeon");
        foreach (var spider in GameObject.FindGameObjectsWithTag("Arania")) spider.SetActive(false);
        var franco = Play.Find("BipedoideFranco");
        franco.SetActive(false);
        // LookRotation(forward, right) makes right the bullet's up, so the simple bullet heads
        // along +x while the fast one heads along +y.
        var simple = Object.Instantiate(Play.Get<BreS>("Bre").Bullet, new Vector3(-5, 0, 0), Quaternion.LookRotation(Vector3.forward, Vector3.right));
        var fast = Object.Instantiate(franco.GetComponent<BipedoideFranco>().Bullet, new Vector3(-10, 5, 0), Quaternion.LookRotation(Vector3.forward, Vector3.up));
        var scopeta = new GameObject("Scopeta").AddComponent<BulletScopeta>();
        Play.Frames(1);
        // The shotgun bullet starts at the origin, where a new GameObject is placed. Its dir is
        // set after one frame, and eleven more frames take it to y = -0.55.
        scopeta.dir = new Vector2(0, -3);
        Play.Frames(11);
        Assert.Equal(-3, simple.transform.position.x, 3);
        Assert.Equal(8, fast.transform.position.y, 3);
        Assert.Equal(-0.55f, scopeta.transform.position.y, 3);
        Play.Frames(20);
        Assert.True(simple == null);
        Assert.True(fast == null);
        // After 20 more frames both prefab bullets are gone, on the player or a wall, and the
        // player is at 14 HealthPoints.
        Assert.Equal(14, Play.Player.HealthPoints);
    }
}
