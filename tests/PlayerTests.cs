/*
 * Drives the player, its companion Bre, the camera and the cursor through loaded scenes with
 * simulated frames, held keys and mouse positions, then asserts positions, states, sprites and
 * object counts. Each test starts with Play.Load, which sets the random seed to 7 and puts the
 * mouse back at the screen centre (640, 360). Play.Aim converts a world point through the camera's
 * position at the moment it is called, so a later camera move shifts where the aim lands. Many
 * checks count exact frames, so moving an assert by one frame changes what it sees.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static GameObject Player => Play.Find("Player");
    /// <summary>
    /// Asserts match only the start of this name, so any frame of an animation passes.
    /// </summary>
    static string Sprite(string name) => Play.Get<SpriteRenderer>(name).sprite.name;

    // An enemy bullet (the bullet prefab) flying from there along that direction.
    static GameObject Bullet(Vector3 from, Vector3 direction) =>
        UnityEngine.Object.Instantiate(Play.Get<BreS>("Bre").Bullet, from, Quaternion.LookRotation(Vector3.forward, direction));

    [Fact]
    public void WalkMovesFiveUnitsASecondWithWalkSpritesByDirectionAndIdlesWhenStill()
    {
        Play.Load("AngelRoom");
        Play.Frames(1);
        Play.Frames(60, KeyCode.D);
        // Sixty frames of D leave x at 5 to two decimals, so the walk covers 5 units in that span.
        Assert.Equal(5, Player.transform.position.x, 2);
        Assert.StartsWith("RightWalk", Sprite("Player"));
        Play.Frames(60, KeyCode.W, KeyCode.A);
        // With W and A held together, each axis moves 5/√2 ≈ 3.54, so a diagonal step has the same
        // 5-unit length as a straight one: x goes 5 → 1.46 and y goes -7 → -3.46.
        Assert.Equal(5 - 5 / MathF.Sqrt(2), Player.transform.position.x, 2);
        Assert.Equal(-7 + 5 / MathF.Sqrt(2), Player.transform.position.y, 2);
        Assert.StartsWith("LeftWalk", Sprite("Player"));
        // Twenty frames per key are enough for the sprite to switch to that direction's walk.
        Play.Frames(20, KeyCode.S);
        Assert.StartsWith("DownWalk", Sprite("Player"));
        Play.Frames(20, KeyCode.W);
        Assert.StartsWith("UpWalk", Sprite("Player"));
        Vector3 still = Player.transform.position;
        Play.Frames(20);
        // With no key held the position must not drift at all (exact equality), and the sprite
        // falls back to the Iddle set.
        Assert.Equal(still, Player.transform.position);
        Assert.StartsWith("Iddle", Sprite("Player"));
    }

    [Fact]
    public void EscapePausesAndResumesAndQuitWorksOnlyWhilePaused()
    {
        Play.Load("Street");
        Play.Frames(30);
        // Before the pause, a click at (450, 370) must not quit. The same spot quits only while
        // the pause is open, in the last step.
        Play.Mouse = new Vector3(450, 370, 0);
        Play.Frames(1, KeyCode.Mouse0);
        Assert.False(Host.Quitting);
        Play.Frames(30);

        // Escape sets the time scale to 0. The watched objects and every Arania-tagged spider then
        // keep exactly the same positions for 60 frames, even with D held.
        Play.Frames(1, KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        var watched = new[] { "Player", "Bre", "Main Camera", "Bipedoide", "BipedoideEscopeta" };
        var before = watched.Select(n => Play.Find(n).transform.position).ToList();
        var swarm = GameObject.FindGameObjectsWithTag("Arania").Select(s => s.transform.position).ToList();
        Play.Frames(60, KeyCode.D);
        Assert.Equal(before, watched.Select(n => Play.Find(n).transform.position));
        Assert.Equal(swarm, GameObject.FindGameObjectsWithTag("Arania").Select(s => s.transform.position));

        // A second Escape restores the time scale to 1. Thirty frames of D then move the player
        // more than 2 units, where the 5-units-per-60-frames walk gives 2.5.
        Play.Frames(1, KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Play.Frames(30, KeyCode.D);
        Assert.True(Player.transform.position.x > before[0].x + 2);

        // Pausing again and clicking with the mouse still at (450, 370) quits.
        Play.Frames(1, KeyCode.Escape);
        Play.Frames(1, KeyCode.Mouse0);
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void LeftClickDashesAndSlashesTowardTheMouse()
    {
        Play.Load("AngelRoom");
        Play.Frames(1);
        // Aims 3 units to the right of the player. The dash starts on the same frame as the click.
        Play.Aim(Player.transform.position + new Vector3(3, 0, 0));
        Play.Frames(1, KeyCode.Mouse0);
        Assert.Equal(PlayerScript.State.Dashing, Play.Player.PlayerState);
        GameObject slash = null;
        // The sword appears a few frames after the click, so the loop waits up to 10 frames for
        // it.
        for (int i = 0; i < 10 && slash == null; i++)
        {
            Play.Frames(1);
            slash = Play.Find("Sword(Clone)");
        }
        Assert.Equal("Slash", slash.tag);
        Assert.StartsWith("RightAttack", Sprite("Player"));
        // By then the dash has carried the player 0.3 to 0.6 units right, and the slash sits 0.9
        // to 1.0 units ahead of the player on the line y = -7.
        Assert.InRange(Player.transform.position.x, 0.3f, 0.6f);
        Assert.InRange(slash.transform.position.x - Player.transform.position.x, 0.9f, 1.0f);
        Assert.Equal(-7, slash.transform.position.y, 3);

        // Made touching the player, the slash has already turned its spin round.
        float heading = Heading(slash.transform);
        // Here the heading falls by 10 degrees per frame, the reverse of the +10 that an unhit
        // slash turns in the next test.
        Play.Frames(1);
        Assert.Equal(heading - 10, Heading(slash.transform), 2);
        // The slash survives eleven frames after it was found and is gone on the twelfth.
        Play.Frames(10);
        Assert.NotNull(Play.Find("Sword(Clone)"));
        Play.Frames(1);
        Assert.Null(Play.Find("Sword(Clone)"));

        // Hurt after its slash is out, the attack is cut short; the next attack slashes again.
        Play.Frames(10);
        Play.Frames(1, KeyCode.Mouse0);
        // Waits for the sword, so that the bullet below lands after the slash is out.
        for (int i = 0; i < 10 && Play.Find("Sword(Clone)") == null; i++) Play.Frames(1);
        Assert.Equal(PlayerScript.State.Dashing, Play.Player.PlayerState);
        // The bullet starts one unit below the player and flies up, so it hits during the dash.
        // Within 20 frames the state is back to Moving.
        Bullet(Player.transform.position + new Vector3(0, -1, 0), Vector3.up);
        Play.Frames(20);
        Assert.Equal(PlayerScript.State.Moving, Play.Player.PlayerState);
        Play.Frames(1, KeyCode.Mouse0);
        Play.Frames(10);
        Assert.NotNull(Play.Find("Sword(Clone)"));
    }

    // The angle of the object's up direction about z, in degrees.
    static float Heading(Transform t)
    {
        // For the identity rotation, up is (0, 1) and the angle is 0. After +90° about z, up is
        // (-1, 0) and atan2(1, 0) gives 90, so positive values turn counterclockwise, as z
        // rotations do.
        Vector3 up = t.rotation * Vector3.up;
        return MathF.Atan2(-up.x, up.y) * 180 / MathF.PI;
    }

    [Fact]
    public void SlashTurnsItsSpinRoundOnEveryHitAndItsDirectionOnTheFirst()
    {
        Play.Load("AngelRoom");
        // The sword is made at (14.8, -9), where no hit happens, so its first frames turn it
        // freely.
        var slash = UnityEngine.Object.Instantiate(Play.Get<PlayerScript>("Player").Sword, new Vector3(14.8f, -9, 0), Quaternion.identity);
        Play.Frames(1);
        var spada = slash.GetComponent<SpadaScript>();
        // With the direction set straight up and no hit, the heading rises by 10 degrees per
        // frame.
        spada.direction = new Vector3(0, 1, 0);
        float heading = Heading(slash.transform);
        Play.Frames(1);
        Assert.Equal(heading + 10, Heading(slash.transform), 2);

        // Moved to y = 10.5, the slash hits something. Its direction flips to (0, -1) and its spin
        // to -10 per frame.
        slash.transform.position = new Vector3(14.8f, 10.5f, 0);
        Play.Frames(1);
        Assert.Equal(new Vector3(0, -1, 0), spada.direction);
        heading = Heading(slash.transform);
        Play.Frames(1);
        Assert.Equal(heading - 10, Heading(slash.transform), 2);

        // One frame back at -9, then at 10.5 again: this second hit reverses the spin to +10 but
        // leaves the direction at (0, -1), because only the first hit flips the direction.
        slash.transform.position = new Vector3(14.8f, -9, 0);
        Play.Frames(1);
        slash.transform.position = new Vector3(14.8f, 10.5f, 0);
        Play.Frames(1);
        Assert.Equal(new Vector3(0, -1, 0), spada.direction);
        heading = Heading(slash.transform);
        Play.Frames(1);
        Assert.Equal(heading + 10, Heading(slash.transform), 2);
    }

    [Fact]
    public void RightClickDashesTowardTheMouseWithTheTrailThenWalksAgain()
    {
        Play.Load("AngelRoom");
        Play.Frames(1);
        Play.Aim(Player.transform.position + new Vector3(0, 5, 0));
        // Mouse1 starts the long dash, with the trail switched on, on the same frame.
        Play.Frames(1, KeyCode.Mouse1);
        var trail = Player.GetComponent<TrailRenderer>();
        Assert.True(trail.enabled);
        Assert.Equal(PlayerScript.State.LongDashing, Play.Player.PlayerState);
        // The long dash holds for seven frames counting the click frame. It is still on after six
        // more frames and turns to Moving, with the trail off, on the next one.
        Play.Frames(6);
        Assert.Equal(PlayerScript.State.LongDashing, Play.Player.PlayerState);
        Play.Frames(1);
        Assert.Equal(PlayerScript.State.Moving, Play.Player.PlayerState);
        Assert.False(trail.enabled);
        // It speeds up for two frames, holds for three and slows down for three: 3.5 units.
        Play.Frames(5);
        // Starting from y = -7, the 3.5 units end at -3.5. x stays 0 because the aim was straight
        // up.
        Assert.Equal(-3.5f, Player.transform.position.y, 2);
        Assert.Equal(0, Player.transform.position.x, 2);
    }

    [Fact]
    public void WallEndsADashAtOnce()
    {
        Play.Load("AngelRoom");
        Play.Frames(1);
        // At x = -14.5, a dash aimed 5 units left is over by the frame after the click, with the
        // trail already off.
        Player.transform.position = new Vector3(-14.5f, 0, 0);
        Play.Frames(1);
        Play.Aim(Player.transform.position + new Vector3(-5, 0, 0));
        Play.Frames(1, KeyCode.Mouse1);
        Play.Frames(1);
        Assert.Equal(PlayerScript.State.Moving, Play.Player.PlayerState);
        Assert.False(Player.GetComponent<TrailRenderer>().enabled);

        // Closer still, at -14.85, the short dash also lasts only one frame after the click.
        Player.transform.position = new Vector3(-14.85f, 0, 0);
        Play.Frames(1);
        Play.Frames(1, KeyCode.Mouse0);
        Assert.Equal(PlayerScript.State.Dashing, Play.Player.PlayerState);
        Play.Frames(1);
        Assert.Equal(PlayerScript.State.Moving, Play.Player.PlayerState);
    }

    [Fact]
    public void BreTrailsThePlayerAnimatesTowardTheMouseAndShootsAtIt()
    {
        Play.Load("AngelRoom");
        var bre = Play.Find("Bre");
        Play.Frames(60, KeyCode.D);
        // After 60 frames of walking right, Bre stays 1 to 2.5 units from the player.
        Assert.InRange((bre.transform.position - Player.transform.position).magnitude, 1, 2.5f);

        Play.Aim(Player.transform.position + new Vector3(-6, 1, 0));
        // With the mouse to the left, Bre shows LeftBre at scale x 1.5. Aiming to the right later
        // flips the scale to -1.5.
        Play.Frames(25);
        Assert.StartsWith("LeftBre", Sprite("Bre"));
        Assert.Equal(1.5f, bre.transform.localScale.x);
        float low = bre.transform.position.y, high = low;
        // Over 40 still frames, Bre's height varies by 0.05 to 0.5.
        for (int i = 0; i < 40; i++)
        {
            Play.Frames(1);
            low = Math.Min(low, bre.transform.position.y);
            high = Math.Max(high, bre.transform.position.y);
        }
        Assert.InRange(high - low, 0.05f, 0.5f);

        Play.Aim(Player.transform.position + new Vector3(2, 8, 0));
        // LeftShift fires. With the mouse almost straight up, the shot list in use is UpShot.
        Play.Frames(1, KeyCode.LeftShift);
        Play.Frames(2);
        Assert.Equal(-1.5f, bre.transform.localScale.x);
        Assert.Same(bre.GetComponent<BreS>().UpShot, bre.GetComponent<BreS>().ListToUse);
        var bullet = Play.Find("Bullet(Clone)");
        Assert.Equal("Bullet", bullet.tag);
        Vector3 from = bullet.transform.position;
        // For an aim of (2, 8), the y part of the unit direction is 8/√68 ≈ 0.97. A 5-unit flight
        // therefore gains about 4.85 in y, which is above the 4.5 bound.
        Play.Frames(30);
        Vector3 flown = bullet.transform.position - from;
        Assert.Equal(5, flown.magnitude, 1);
        Assert.True(flown.y > 4.5f);
    }

    [Fact]
    public void ShotsRunOutAfterSixAndComeBackOnDeath()
    {
        Play.Load("AngelRoom");
        Play.Frames(1);
        Play.Aim(Player.transform.position + new Vector3(8, 8, 0));
        // Seven shift presses, 16 frames apart, leave six Bullet-tagged objects: the seventh press
        // finds no shot left, and the earlier six still exist when counted.
        for (int i = 0; i < 7; i++)
        {
            Play.Frames(1, KeyCode.LeftShift);
            Play.Frames(15);
        }
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Bullet").Length);

        // At 1 health point, an enemy bullet from the left kills the player. HealthPoints comes
        // back as 5, and one more press adds a bullet, so the shots are refilled.
        Play.Player.HealthPoints = 1;
        Bullet(Player.transform.position + new Vector3(-2, 0, 0), Vector3.right);
        Play.Frames(30);
        Assert.Equal(5, Play.Player.HealthPoints);
        int flying = GameObject.FindGameObjectsWithTag("Bullet").Length;
        Play.Frames(1, KeyCode.LeftShift);
        Assert.Equal(flying + 1, GameObject.FindGameObjectsWithTag("Bullet").Length);
    }

    [Fact]
    public void QSendsBreToTheMouseAndBackAndETeleportsThePlayerToIt()
    {
        Play.Load("AngelRoom");
        var bre = Play.Find("Bre");
        Play.Frames(30);
        Vector3 target = Player.transform.position + new Vector3(6, 0, 0);
        Play.Aim(target);
        Play.Frames(1);
        // Q, with the mouse 6 units to the right, starts Senialing and picks the RightBre list.
        Play.Frames(1, KeyCode.Q);
        Assert.Equal(PlayerScript.State.Senialing, Play.Player.PlayerState);
        Assert.Same(Play.Player.RightBre, Play.Player.ListToUse);
        // Bre gets within 0.6 of the target in 60 frames. By 120 frames later it is back within
        // 1.5 of the player and has not been released.
        Play.Frames(60);
        Assert.InRange((bre.transform.position - target).magnitude, 0, 0.6f);
        Play.Frames(120);
        Assert.InRange((bre.transform.position - Player.transform.position).magnitude, 0, 1.5f);
        Assert.False(bre.GetComponent<BreS>().released);

        // A second Q leaves Bre released once the state has returned to Moving.
        Play.Frames(1, KeyCode.Q);
        while (Play.Player.PlayerState != PlayerScript.State.Moving) Play.Frames(1);
        Assert.True(bre.GetComponent<BreS>().released);
        // E teleports: within 9 frames the player stands within 0.5 of Bre, and 10 frames later
        // the state is Moving again.
        Play.Frames(1, KeyCode.E);
        Assert.Equal(PlayerScript.State.Teleporting, Play.Player.PlayerState);
        Play.Frames(9);
        Assert.InRange((bre.transform.position - Player.transform.position).magnitude, 0, 0.5f);
        Play.Frames(10);
        Assert.Equal(PlayerScript.State.Moving, Play.Player.PlayerState);
    }

    [Fact]
    public void PGoesToTheCheckPointAndDeathResetsThePlayerThere()
    {
        Play.Load("AngelRoom");
        Play.Frames(60, KeyCode.D, KeyCode.W);
        // P puts the player exactly on the CheckPoint object's position.
        Play.Frames(1, KeyCode.P);
        Assert.Equal(Play.Find("CheckPoint").transform.position, Player.transform.position);

        Play.Frames(60, KeyCode.D);
        Play.Player.HealthPoints = 1;
        // A fatal hit sends the player back to that same point, with HealthPoints reset to 5.
        Bullet(Player.transform.position + new Vector3(0, -2, 0), Vector3.up);
        Play.Frames(15);
        Assert.Equal(Play.Find("CheckPoint").transform.position, Player.transform.position);
        Assert.Equal(5, Play.Player.HealthPoints);
    }

    [Fact]
    public void BulletsAndExplosionsHurtAndKnockThePlayerBack()
    {
        Play.Load("AngelRoom");
        Play.Frames(1);
        var bullet = Bullet(new Vector3(0, -9, 0), Vector3.up);
        while (Play.Player.PlayerState != PlayerScript.State.GettingDamaged) Play.Frames(1);
        // A bullet from (0, -9) flying up reaches the player at y = -7. One hit leaves 14.
        Assert.Equal(14, Play.Player.HealthPoints);
        Play.Frames(1);
        // This uses == rather than Assert.Null: a destroyed Unity object compares equal to null
        // through the overloaded operator, but it is still a live C# reference.
        Assert.True(bullet == null);
        // While hurt, the sprite is Aostiau, the tint is (0.7, 0.5, 1) and the player has been
        // pushed up past -7. Nine frames later the state is Moving and the tint is white again.
        Assert.Equal("Aostiau", Sprite("Player"));
        Assert.Equal(new Color(0.7f, 0.5f, 1.0f), Player.GetComponent<SpriteRenderer>().color);
        Assert.True(Player.transform.position.y > -7);
        Play.Frames(9);
        Assert.Equal(PlayerScript.State.Moving, Play.Player.PlayerState);
        Assert.Equal(new Color(1, 1, 1), Player.GetComponent<SpriteRenderer>().color);

        Vector3 before = Player.transform.position;
        // The explosion prefab is taken from the Angel's spider template. Placed 1.5 units to the
        // left, it deals 1/1.5 ≈ 0.67, leaving 13.33, and pushes the player 2.5 to 3.5 units to
        // the right.
        var boom = Play.Get<AngelS>("Angel").SpiderbotOriginal.GetComponent<Araknoid>().Boom;
        UnityEngine.Object.Instantiate(boom, before + new Vector3(-1.5f, 0, 0), Quaternion.identity);
        Play.Frames(1);
        Assert.Equal(PlayerScript.State.GettingDamaged, Play.Player.PlayerState);
        Assert.Equal(14 - 1 / 1.5f, Play.Player.HealthPoints, 2);
        Play.Frames(9);
        Assert.InRange(Player.transform.position.x - before.x, 2.5f, 3.5f);

        // A bullet from (0, 9) flying up, away from the player, is gone within 30 frames.
        var wallBullet = Bullet(new Vector3(0, 9, 0), Vector3.up);
        Play.Frames(30);
        Assert.True(wallBullet == null);
    }

    [Fact]
    public void CameraFollowsThePlayerLeaningTowardTheMouseAndStandsStillWhilePaused()
    {
        Play.Load("AngelRoom");
        var camera = Play.Find("Main Camera");
        Play.Frames(120, KeyCode.D);
        // After 120 frames of walking right, the camera stays at z = -20 and trails the player by
        // 0.5 to 3 units in x.
        Assert.Equal(-20, camera.transform.position.z);
        Assert.InRange(Player.transform.position.x - camera.transform.position.x, 0.5f, 3);

        Play.Aim(Player.transform.position + new Vector3(0, 5, 0));
        // With the mouse 5 units above the player, the camera settles about 0.67 away from the
        // player (to one decimal), mostly upward.
        Play.Frames(120);
        Vector3 lean = camera.transform.position - Player.transform.position;
        Assert.Equal(0.67f, new Vector2(lean.x, lean.y).magnitude, 1);
        Assert.True(lean.y > 0.5f);

        Play.Frames(1, KeyCode.Escape);
        // While paused, the camera does not move, even with D held.
        Vector3 paused = camera.transform.position;
        Play.Frames(30, KeyCode.D);
        Assert.Equal(paused, camera.transform.position);
    }

    [Fact]
    public void CursorHidesTheSystemCursorFollowsTheMouseAndPulsesItsLight()
    {
        Play.Load("AngelRoom");
        Play.Mouse = new Vector3(1000, 100, 0);
        // With the mouse at (1000, 100), the system cursor is hidden after the first frame.
        Play.Frames(1);
        Assert.False(Cursor.visible);
        var cursor = Play.Find("Cursor");
        var light = cursor.GetComponent<Light>();
        // At frame 18 the cursor object sits at the mouse's world x with z = 0, and its light is
        // at 0.6 on its way to 1 at frame 36. The light's range is 0.5 at frame 60 and 10 at frame
        // 120.
        Play.Frames(17);
        Assert.Equal(Camera.main.ScreenToWorldPoint(Play.Mouse).x, cursor.transform.position.x, 1);
        Assert.Equal(0, cursor.transform.position.z);
        Assert.Equal(0.6f, light.intensity, 1);
        Play.Frames(18);
        Assert.Equal(1, light.intensity, 1);
        Play.Frames(24);
        Assert.Equal(0.5f, light.range, 1);
        Play.Frames(60);
        Assert.Equal(10, light.range, 1);
    }
}
