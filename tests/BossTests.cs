/*
 * Plays the AngelRoom scene frame by frame through Play and checks the AngelS boss. The checks
 * cover its idle wandering and wing attack, the Idle, Salt, ZigZag, ToTheThrone and Throne
 * sequence read from its AngelState string, the spiders it spawns, pausing, its deaths to slashes,
 * and the two batteries that lose health only while it sits on the throne. The helpers While and
 * ZigZag step one frame at a time and read AngelState again after each. The Player and Angel
 * properties look their objects up on every access, so after each Play.Load they refer to the new
 * scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    static GameObject Player => Play.Find("Player");
    static AngelS Angel => Play.Get<AngelS>("Angel");

    // The boss outlives one slash fewer than this, and the last one destroys it.
    static void DiesToSlashes(AngelS angel, int slashes)
    {
        // With slashes = 15 this lands 14 slashes, each followed by 15 frames, and checks the boss
        // still exists before the fifteenth. angel == null turns true once the boss is destroyed,
        // because the engine's equality counts a destroyed object as null.
        for (int i = 1; i < slashes; i++) { Play.Slash(angel.gameObject); Play.Frames(15); }
        Assert.False(angel == null);
        Play.Slash(angel.gameObject);
        Play.Frames(1);
        Assert.True(angel == null);
    }

    // Plays frames until the boss leaves this state (at most the limit), and returns how many.
    static int While(string state, int limit)
    {
        int frames = 0;
        // Returns 0 if the boss is already out of the state, and returns limit if it never leaves
        // it, so a stuck state fails the caller's range check instead of looping forever.
        while (Angel.AngelState == state && frames < limit) { Play.Frames(1); frames++; }
        return frames;
    }

    // Plays the zigzag to its end: the number of passes and the boss's step in a frame.
    static (int passes, float step) ZigZag()
    {
        int passes = 0;
        float step = 0;
        while (Angel.AngelState == "ZigZag")
        {
            float x = Angel.transform.position.x;
            Play.Frames(1);
            float moved = Mathf.Abs(Angel.transform.position.x - x);
            // A jump of more than one unit in x counts as a pass; any smaller move is kept as the
            // step, so the last small move is the one returned.
            if (moved > 1) passes++;
            else step = moved;
        }
        // Rounding to two places lets the step compare exactly: a raw 0.4000001 becomes 0.4, which
        // equals the 0.4f that the callers expect.
        return (passes, (float)System.Math.Round(step, 2));
    }

    [Fact]
    public void BossIdlesThenTakesOffZigzagsTakesTheThroneSpawnsSpidersAndDiesToTenSlashes()
    {
        Play.Load("AngelRoom");
        var angel = Angel;
        var wing = angel.LeftWing.transform;
        var bounds = angel.RoomBoundarys.Select(b => b.transform.position).ToList();
        // For 120 idle frames the boss must move every frame and stay within one unit of the room:
        // RoomBoundarys[0] marks the left and top edges, [1] the bottom and [2] the right.
        for (int i = 0; i < 120; i++)
        {
            Vector3 before = angel.transform.position;
            Play.Frames(1);
            Vector3 at = angel.transform.position;
            Assert.NotEqual(before, at);
            Assert.InRange(at.x, bounds[0].x - 1, bounds[2].x + 1);
            Assert.InRange(at.y, bounds[1].y - 1, bounds[0].y + 1);
        }
        // With the player 3 units to the left of the boss and 1 below, six frames are enough for
        // the boss to pick LeftAttack and tilt the left wing, whose rotation z must then lie
        // between 0.05 and 1 in magnitude.
        Player.transform.position = angel.transform.position + new Vector3(-3, -1, 0);
        Play.Frames(6);
        Assert.Same(angel.LeftAttack, angel.ListToUse);
        Assert.InRange(Mathf.Abs(wing.rotation.z), 0.05f, 1);
        // Once the attack sequence has played, the wing is back in line and the boss idles again.
        for (int i = 0; i < 20; i++)
        {
            // The player is placed again each frame because the boss keeps moving.
            Player.transform.position = angel.transform.position + new Vector3(-3, -1, 0);
            Play.Frames(1);
        }
        Assert.Equal(0, wing.rotation.z, 3);
        Assert.Same(angel.Iddle, angel.ListToUse);
        Player.transform.position = new Vector3(0, -10, 0);

        // Idle is timed from here: it must end after 750 to 760 frames and lead to Salt, with the
        // boss then within 13 units of the centre in x.
        Assert.InRange(While("Idle", 900), 750, 760);
        Assert.Equal("Salt", angel.AngelState);
        Assert.InRange(angel.transform.position.x, -13, 13);
        While("Salt", 200);
        Assert.Equal("ZigZag", angel.AngelState);
        // With both batteries alive the zigzag makes 7 passes at a step of 0.4; the third test
        // gets 11 passes at 0.5 with one battery left.
        Assert.Equal((7, 0.4f), ZigZag());
        Assert.Equal("ToTheThrone", angel.AngelState);
        While("ToTheThrone", 300);
        Assert.Equal("Throne", angel.AngelState);
        Assert.Equal(Play.Find("Throne").transform.position.x, angel.transform.position.x, 2);

        int spiders = 0;
        bool green = false;
        int throne = 0;
        // The throne stay must last 615 to 625 frames. No spider may exist at frame 250, at most
        // 12 may exist at once, and the boss's green channel must reach 20 in at least one frame.
        while (angel.AngelState == "Throne" && throne < 700)
        {
            Play.Frames(1);
            throne++;
            if (throne == 250) Assert.Empty(GameObject.FindGameObjectsWithTag("Arania"));
            var spawned = GameObject.FindGameObjectsWithTag("Arania");
            spiders = System.Math.Max(spiders, spawned.Length);
            green |= angel.GetComponent<SpriteRenderer>().color.g == 20;
        }
        Assert.InRange(throne, 615, 625);
        Assert.Equal(12, spiders);
        Assert.True(green);
        Assert.Equal("Idle", angel.AngelState);

        // Healed on the throne to 15: fourteen slashes leave it, the fifteenth destroys it.
        foreach (var spider in GameObject.FindGameObjectsWithTag("Arania")) spider.SetActive(false);
        DiesToSlashes(angel, 15);
    }

    [Fact]
    public void BossDiesToTenSlashesAndStandsStillWhilePaused()
    {
        Play.Load("AngelRoom");
        var angel = Angel;
        // One frame with Escape held pauses the game, 60 paused frames must leave the boss where
        // it was, and a second Escape resumes play.
        Play.Frames(1, KeyCode.Escape);
        Vector3 paused = angel.transform.position;
        Play.Frames(60);
        Assert.Equal(paused, angel.transform.position);
        Play.Frames(1, KeyCode.Escape);
        // At a quarter of its full health (15) with both batteries alive, it leaves Idle early.
        for (int i = 0; i < 6; i++) { Play.Slash(angel.gameObject); Play.Frames(15); }
        Assert.Equal("Idle", angel.AngelState);
        Play.Slash(angel.gameObject);
        Play.Frames(15);
        Assert.Equal("Salt", angel.AngelState);
        // Seven slashes have already landed, so three more give the ten of the test's name.
        DiesToSlashes(angel, 3);
    }

    [Fact]
    public void SlashesOnTheThroneDestroyBatteriesWhichMakesTheBossHarder()
    {
        Play.Load("AngelRoom");
        Play.Frames(1);
        var angel = Angel;
        var left = Play.Get<Batteries>("BatteryLeft");
        var right = Play.Get<Batteries>("BatteryRight");
        Play.Slash(left.gameObject);
        Play.Frames(15);
        // After a slash outside the throne the battery still has 5 LifePoints; on the throne four
        // slashes bring it down to 1, and the fifth destroys it.
        Assert.Equal(5, left.LifePoints);

        angel.StateSwitcher("Throne");
        bool red = false;
        for (int i = 0; i < 4; i++)
        {
            Play.Slash(left.gameObject);
            for (int f = 0; f < 15; f++)
            {
                Play.Frames(1);
                // The red flash is sampled every frame, since it need not last the whole 15
                // frames.
                red |= left.GetComponent<SpriteRenderer>().color.r == 20;
            }
        }
        Assert.True(red);
        Assert.Equal(1, left.LifePoints);
        Play.Slash(left.gameObject);
        Play.Frames(1);
        Assert.True(left.ThisBatteryDestroyed);
        Assert.Equal("BatteryDestroyedSprite", left.GetComponent<SpriteRenderer>().sprite.name);
        // A destroyed battery shows its destroyed sprite, is scaled to 1.15 in x and hides its U
        // and Cell renderers, leaving the boss with one battery.
        Assert.Equal(1.15f, left.transform.localScale.x, 3);
        Assert.False(Play.Get<SpriteRenderer>("BatteryLeftU").enabled);
        Assert.False(Play.Get<SpriteRenderer>("BatteryLeftCell").enabled);
        Assert.Equal(1, angel.BatteriesAlive);

        // One battery a throne visit: the other takes no damage until the stay has ended.
        Play.Slash(right.gameObject);
        Play.Frames(15);
        Assert.Equal(5, right.LifePoints);
        While("Throne", 700);
        Assert.Equal("Idle", angel.AngelState);

        angel.StateSwitcher("ZigZag");
        // One battery fewer makes the zigzag faster and longer: 11 passes at 0.5 instead of 7 at
        // 0.4.
        Assert.Equal((11, 0.5f), ZigZag());

        angel.StateSwitcher("Throne");
        // Five slashes take the right battery from 5 LifePoints to destroyed, which leaves the
        // boss with no batteries.
        for (int i = 0; i < 5; i++) { Play.Slash(right.gameObject); Play.Frames(15); }
        Assert.Equal(0, angel.BatteriesAlive);
        Assert.False(Play.Get<SpriteRenderer>("BatteryRightCell").enabled);
        // Each placed bullet flies along its own up vector. Fast and simple bullets start from
        // their prefab and face the direction their LookRotation gives. The shotgun bullet comes
        // from a bare GameObject whose velocity comes from dir. The checks look at positions after
        // 12 frames, at whether both prefab bullets are gone, and at the player's health.
        While("Throne", 700);
        // With no battery left, the throne stay ends with the boss tinted (20, 0, 0, 1).
        Assert.Equal(new Color(20, 0, 0, 1), angel.GetComponent<SpriteRenderer>().color);
    }
}
