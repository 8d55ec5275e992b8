/*
 * Loads Street, Dungeon and AngelRoom and steps frames to check scene-level behaviour. This covers
 * the elevator sequence that ends by loading the next scene, the Dungeon trigger that wakes its
 * enemies, the AngelRoom's moving scenery and cells, and a wheel controller added at run time.
 * Small helpers read objects by name, and positions are compared one axis at a time, usually with
 * a one- or two-decimal tolerance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests
{
    static GameObject Player => Play.Find("Player");
    static float X(string name) => Play.Find(name).transform.position.x;
    static float Y(string name) => Play.Find(name).transform.position.y;

    [Fact]
    public void ElevatorOpensClosesShakesHoldsThePlayerAndLoadsTheNextSceneTwoSecondsLater()
    {
        Play.Load("Street");
        // Street's enemies are switched off so that nothing hurts or stops the player during the
        // long walk.
        foreach (var enemy in new[] { "Bipedoide", "BipedoideEscopeta", "Enjambre" }) Play.Find(enemy).SetActive(false);
        Play.Frames(1);
        float left = X("ElevatorLeftDoor"), right = X("ElevatorRigthDoor");
        int frames = 0;
        // Walks right until the left door first moves. The player has then reached x 6.4 to 6.7.
        while (X("ElevatorLeftDoor") == left) { Play.Frames(1, KeyCode.D); frames++; }
        Assert.InRange(Player.transform.position.x, 6.4f, 6.7f);
        // 120 frames later, each door stands 1.2 units further out.
        Play.Frames(120, KeyCode.D);
        Assert.Equal(left - 1.2f, X("ElevatorLeftDoor"), 1);
        Assert.Equal(right + 1.2f, X("ElevatorRigthDoor"), 1);

        while (!Play.Player.BlockMovement) Play.Frames(1, KeyCode.D);
        Vector3 held = Player.transform.position, elevator = Play.Find("Elevator").transform.position;
        bool shook = false;
        for (int i = 0; i < 110; i++)
        {
            Play.Frames(1, KeyCode.D);
            shook |= Play.Find("Elevator").transform.position != elevator;
        }
        Assert.True(shook);
        Assert.Equal(held.x, Player.transform.position.x, 3);
        Assert.InRange(X("ElevatorLeftDoor"), left - 0.2f, left);
        // The scene is still Street at that point and turns into Dungeon, build index 1, within 12
        // more frames.
        Assert.Equal("Street", SceneManager.GetActiveScene().name);
        for (int i = 0; i < 12 && SceneManager.GetActiveScene().name == "Street"; i++) Play.Frames(1);
        Assert.Equal("Dungeon", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The new scene's control is the instance from its Awake on.
        Assert.Same(Play.Get<SceneGeneralControl>("SceneControl"), SceneGeneralControl._instance);
    }

    [Fact]
    public void ElevatorTriggerDoesNothingWhileTheDoorsAreStillOpening()
    {
        Play.Load("Street");
        Play.Frames(1);
        // Touching x = 6 starts the doors. Two frames later the player is put at x = 20 before
        // they finish, and 200 frames bring neither a movement block nor a scene change.
        Player.transform.position = new Vector3(6, 0, 0);
        Play.Frames(2);
        Player.transform.position = new Vector3(20, 0, 0);
        Play.Frames(200);
        Assert.False(Play.Player.BlockMovement);
        Assert.Equal("Street", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DungeonsFirstTriggerWakesItsSpidersAndFranco()
    {
        Play.Load("Dungeon");
        Play.Frames(1);
        var spiders = GameObject.FindGameObjectsWithTag("Arania");
        // All spiders and Franco are switched off by hand. Ten frames show that nothing wakes
        // Franco on its own, and putting the player at x = 7 wakes all of them within one frame.
        foreach (var spider in spiders) spider.GetComponent<Araknoid>().EnemyActivated = false;
        var franco = Play.Get<BipedoideFranco>("BipedoideFranco");
        franco.EnemyActivated = false;
        Play.Frames(10);
        Assert.False(franco.EnemyActivated);
        Player.transform.position = new Vector3(7, 0, 0);
        Play.Frames(1);
        Assert.True(franco.EnemyActivated);
        Assert.All(spiders, s => Assert.True(s.GetComponent<Araknoid>().EnemyActivated));
    }

    [Fact]
    public void AngelRoomMovesBuildingsWithThePlayerBobsTheBallAndRaisesAndSinksTheCells()
    {
        Play.Load("AngelRoom");
        Play.Frames(1);
        float front = Y("BuildingsFront"), back = Y("BuildingsBack"), ball = Y("EnergyBall");
        // Sixty frames of W raise the front buildings by 0.6 and the back ones by 0.3, half as
        // much. Sixty frames of S bring the front buildings back.
        Play.Frames(60, KeyCode.W);
        Assert.Equal(front + 0.6f, Y("BuildingsFront"), 2);
        Assert.Equal(back + 0.3f, Y("BuildingsBack"), 2);
        Play.Frames(60, KeyCode.S);
        Assert.Equal(front, Y("BuildingsFront"), 2);

        // At this point the ball is within 0.16 of its first height. Over the next 60 frames its
        // highest and lowest points are 0.15 apart.
        Assert.InRange(Mathf.Abs(Y("EnergyBall") - ball), 0, 0.16f);
        float top = -99, bottom = 99;
        for (int i = 0; i < 60; i++)
        {
            Play.Frames(1);
            top = System.Math.Max(top, Y("EnergyBall"));
            bottom = System.Math.Min(bottom, Y("EnergyBall"));
        }
        Assert.Equal(0.15f, top - bottom, 2);

        float cell = Y("BatteryLeftCell");
        // Switching the Angel to Throne raises both cells by 0.96 within 100 frames. They hold
        // there through frame 560, have sunk below +0.8 by frame 590 while the state still reads
        // Throne, and are back down by frame 690.
        Play.Get<AngelS>("Angel").StateSwitcher("Throne");
        Play.Frames(100);
        Assert.Equal(cell + 0.96f, Y("BatteryLeftCell"), 1);
        Assert.Equal(cell + 0.96f, Y("BatteryRightCell"), 1);
        Play.Frames(460);
        Assert.Equal(cell + 0.96f, Y("BatteryLeftCell"), 1);
        Play.Frames(30);
        Assert.Equal("Throne", Play.Get<AngelS>("Angel").AngelState);
        Assert.True(Y("BatteryLeftCell") < cell + 0.8f);
        Play.Frames(100);
        Assert.Equal(cell, Y("BatteryLeftCell"), 1);
    }

    [Fact]
    public void WheelSpinsWithTheArrowKeysAndPassesItsClampedSpinToTheMaterial()
    {
        Play.Load("AngelRoom");
        // The wheel is built on a blank object with acceleration 50. Its material's _MotionAmount
        // is read back through the property ID.
        var wheel = new GameObject("Wheel");
        var body = wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 50;
        controller.motionVectorRenderer = wheel.AddComponent<Renderer>();
        var material = controller.motionVectorRenderer.material = new Material(Host.MakeShader("Wheel"));
        int motion = Shader.PropertyToID("_MotionAmount");

        // Twelve frames of UpArrow give -10 on x and 0.1 on the material. If the spin kept
        // growing, 120 more frames would reach -110, but it stops at -100 with the material held
        // at 0.25. 240 frames of DownArrow then end at +100 and -0.25.
        Play.Frames(12, KeyCode.UpArrow);
        Assert.Equal(-10, body.angularVelocity.x, 1);
        Assert.Equal(0.1f, material.GetFloat(motion), 2);
        // A nonzero x in the rotation shows that the body's spin turns the transform.
        Assert.NotEqual(0, wheel.transform.rotation.x);
        Play.Frames(120, KeyCode.UpArrow);
        Assert.Equal(-100, body.angularVelocity.x, 1);
        Assert.Equal(0.25f, material.GetFloat(motion));
        Play.Frames(240, KeyCode.DownArrow);
        Assert.Equal(100, body.angularVelocity.x, 1);
        Assert.Equal(-0.25f, material.GetFloat(motion));
    }
}
