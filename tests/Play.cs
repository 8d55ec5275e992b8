// Plays the example's own scenes through the engine stand-in, as the game runs from its start.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static Vector3 Mouse;

    public static void Load(string scene)
    {
        Console.SetError(TextWriter.Null);
        Scenes.Register();
        UnityEngine.Random.InitState(7);
        Host.Load(scene);
        Mouse = new Vector3(640, 360, 0);
    }

    public static void Frames(int count, params KeyCode[] held)
    {
        for (int i = 0; i < count; i++) Host.Step(Mouse, held);
    }

    // Puts the mouse over this world point, as the camera stands now.
    public static void Aim(Vector3 world)
    {
        Vector3 camera = Camera.main.transform.position;
        Mouse = new Vector3(640 + (world.x - camera.x) * 72, 360 + (world.y - camera.y) * 72, 0);
    }

    // A slash of the player's on the target, gone 0.2 s later as the player's are.
    public static void Slash(GameObject target) =>
        UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(Player.Sword, target.transform.position, Quaternion.identity), 0.2f);

    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static PlayerScript Player => Get<PlayerScript>("Player");
}
