// The host's part that the scene files would hold: the prefabs and the three scenes Street (0),
// Dungeon (1) and AngelRoom (2), built in code with the objects, tags and field values that the
// scripts look up. The art is blank placeholder sprites named after their field and index.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    static bool registered;
    static GameObject sword, bullet, bulletFranco, boom, cyrcle, exteCyrcle, spider, swarmSpider;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        MakePrefabs();
        Host.AddScene("Street", Street);
        Host.AddScene("Dungeon", Dungeon);
        Host.AddScene("AngelRoom", AngelRoom);
    }

    static Sprite[] Sprites(string field, int count = 4) =>
        Enumerable.Range(0, count).Select(i => Host.MakeSprite(field + i)).ToArray();

    // A scene object, or a prefab when asset is set, with a sprite named after it.
    static GameObject Make(string name, string tag, float x, float y, bool sprite = true, bool asset = false)
    {
        var o = asset ? Host.Prefab(name) : new GameObject(name);
        o.tag = tag;
        o.transform.position = new Vector3(x, y, 0);
        if (sprite) o.AddComponent<SpriteRenderer>().sprite = Host.MakeSprite(name);
        return o;
    }

    // A moving body: a Rigidbody2D and a box collider of that size.
    static GameObject Body(GameObject o, float size = 1)
    {
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return o;
    }

    static void MakePrefabs()
    {
        sword = Body(Make("Sword", "Slash", 0, 0, asset: true));
        sword.AddComponent<SpadaScript>();
        bullet = Body(Make("Bullet", "Bullet", 0, 0, asset: true), 0.3f);
        bullet.AddComponent<BulletBS>();
        bulletFranco = Body(Make("BulletFranco", "Bullet", 0, 0, asset: true), 0.3f);
        bulletFranco.AddComponent<BulletFranco>();
        boom = Make("Boom", "Explosion", 0, 0, false, true);
        boom.AddComponent<ParticleSystem>();
        boom.AddComponent<Boomscript>();
        Body(boom, 3);
        cyrcle = Make("Cyrcle", "Untagged", 0, 0, asset: true);
        exteCyrcle = Make("ExteCyrcle", "Untagged", 0, 0, asset: true);

        spider = Body(Make("Spider", "Arania", 0, 0, asset: true));
        var araknoid = spider.AddComponent<Araknoid>();
        araknoid.Cyrcle = cyrcle;
        araknoid.ExteCyrcle = exteCyrcle;
        araknoid.Boom = boom;
        araknoid.Shoot = Sprites("Shoot");
        araknoid.Destroys = Sprites("Destroys");
        araknoid.LeftWalk = Sprites("LeftWalk");
        araknoid.RightWalk = Sprites("RightWalk");

        swarmSpider = Body(Make("Arakna", "Arania", 0, 0, asset: true));
        var arakna = swarmSpider.AddComponent<AraknaS>();
        arakna.Mycircle = Make("Mycircle", "Untagged", 0, 0, asset: true);
        arakna.ExteMycircle = Make("ExteMycircle", "Untagged", 0, 0, asset: true);
        foreach (var circle in new[] { arakna.Mycircle, arakna.ExteMycircle })
        {
            circle.transform.parent = swarmSpider.transform;
            circle.SetActive(false);
        }
        arakna.Boom = boom;
    }

    // What all three scenes hold: the player and its companion, cursor, camera, canvas, game
    // manager, checkpoint, the walls of the room and the scene control.
    static SceneGeneralControl Common(float playerX, float playerY, float left, float right, float bottom, float top)
    {
        var player = Make("Player", "Player", playerX, playerY);
        var script = player.AddComponent<PlayerScript>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CapsuleCollider2D>();
        player.AddComponent<TrailRenderer>();
        player.AddComponent<ParticleSystem>();
        script.LeftWalk = Sprites("LeftWalk");
        script.RightWalk = Sprites("RightWalk");
        script.UpWalk = Sprites("UpWalk");
        script.DownWalk = Sprites("DownWalk");
        script.MovementSprites = Sprites("MovementSprites");
        script.Iddle = Sprites("Iddle");
        script.LeftDash = Sprites("LeftDash");
        script.RightDash = Sprites("RightDash");
        script.UpDash = Sprites("UpDash");
        script.DownDash = Sprites("DownDash");
        script.LeftAttack = Sprites("LeftAttack");
        script.RightAttack = Sprites("RightAttack");
        script.UpAttack = Sprites("UpAttack");
        script.DownAttack = Sprites("DownAttack");
        script.LeftBre = Sprites("LeftBre", 6);
        script.RightBre = Sprites("RightBre", 6);
        script.UpBre = Sprites("UpBre", 6);
        script.DownBre = Sprites("DownBre", 6);
        script.Aostiau = Host.MakeSprite("Aostiau");
        script.Sword = sword;

        var bre = Make("Bre", "Untagged", playerX + 1, playerY + 1);
        var breS = bre.AddComponent<BreS>();
        breS.LeftBre = Sprites("LeftBre");
        breS.RightBre = Sprites("RightBre");
        breS.UpBre = Sprites("UpBre");
        breS.DownBre = Sprites("DownBre");
        breS.LeftShot = Sprites("LeftShot");
        breS.RightShot = Sprites("RightShot");
        breS.UpShot = Sprites("UpShot");
        breS.DownShot = Sprites("DownShot");
        breS.Bullet = bullet;
        script.Bre = bre;

        var cursor = Make("Cursor", "Untagged", playerX, playerY);
        cursor.AddComponent<MouseCursorS>().myLight = cursor.AddComponent<Light>();
        script.Mouse = cursor;

        var camera = Make("Main Camera", "MainCamera", playerX, playerY, false);
        camera.transform.position = new Vector3(playerX, playerY, -20);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraS>();
        Make("Canvas", "Untagged", 0, 0, false).AddComponent<CanvasS>().Player = player;
        Make("GameManager", "Untagged", 0, 0, false).AddComponent<GameManagerPro>();
        Make("CheckPoint", "Untagged", playerX, playerY, false).AddComponent<CheckPoint>();

        float width = right - left, height = top - bottom;
        Wall(left, (bottom + top) / 2, 1, height);
        Wall(right, (bottom + top) / 2, 1, height);
        Wall((left + right) / 2, bottom, width, 1);
        Wall((left + right) / 2, top, width, 1);
        return Make("SceneControl", "Untagged", 0, 0, false).AddComponent<SceneGeneralControl>();
    }

    static void Wall(float x, float y, float width, float height) =>
        Make("Wall", "Pared", x, y, false).AddComponent<BoxCollider2D>().size = new Vector2(width, height);

    // The elevator at x 20: trigger [0] from x 7 to 33, trigger [1] inside the elevator.
    static void Elevator(SceneGeneralControl control)
    {
        control.transform.position = new Vector3(20, 0, 0);
        foreach (var (width, height) in new[] { (26f, 6f), (2f, 2f) })
        {
            var trigger = control.gameObject.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.size = new Vector2(width, height);
        }
        Make("ElevatorLeftDoor", "ElevatorLeftDoor", 19.5f, 1);
        Make("ElevatorRigthDoor", "ElevatorRigthDoor", 20.5f, 1);
        Make("Elevator", "Elevator", 20, 0);
    }

    static GameObject Shooter(string name, float x, float y) => Body(Make(name, "BipodeSnip", x, y));

    static void Street()
    {
        Elevator(Common(0, 0, -12, 36, -11, 11));
        Shooter("Bipedoide", -6, 8).AddComponent<Bipedoide>().Bullet = bullet;
        Shooter("BipedoideEscopeta", 8, -7).AddComponent<BipedoideEscopeta>().Bullet = bullet;
        var swarm = Make("Enjambre", "Enjambre", 4, -9, false).AddComponent<EnjambreS>();
        swarm.Player = GameObject.Find("Player");
        swarm.Araknas = new List<GameObject>();
        swarm.Arakna = swarmSpider;
    }

    static void Dungeon()
    {
        Elevator(Common(0, 0, -12, 36, -11, 11));
        Object.Instantiate(spider, new Vector3(-8, 6, 0), Quaternion.identity).name = "Spider";
        Object.Instantiate(spider, new Vector3(-8, -6, 0), Quaternion.identity).name = "Spider";
        var franco = Shooter("BipedoideFranco", -10, 3).AddComponent<BipedoideFranco>();
        franco.Bullet = bulletFranco;
        franco.Destroys = Sprites("Destroys");
        franco.Shoot = Sprites("Shoot");
        franco.LeftWalk = Sprites("LeftWalk");
        franco.RightWalk = Sprites("RightWalk");
    }

    static void AngelRoom()
    {
        Common(0, -7, -16, 16, -11, 11);
        var angel = Make("Angel", "Angel", 0, 5);
        angel.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
        var boss = angel.AddComponent<AngelS>();
        boss.Player = GameObject.Find("Player");
        boss.Throne = Make("Throne", "Untagged", 0, 3);
        boss.RoomBoundarys = new List<GameObject>
        {
            Make("RoomBoundaryTopLeft", "Untagged", -12, 9, false),
            Make("RoomBoundaryBottom", "Untagged", 0, -8, false),
            Make("RoomBoundaryRight", "Untagged", 12, 0, false),
        };
        boss.SpiderBots = new List<GameObject>();
        boss.LeftWing = Make("LeftWing", "Untagged", -1.5f, 5);
        boss.RightWing = Make("RightWing", "Untagged", 1.5f, 5);
        boss.LeftWing.transform.parent = boss.RightWing.transform.parent = angel.transform;
        boss.SpiderbotOriginal = spider;
        boss.Conecta = Sprites("Conecta");
        boss.Desconecta = Sprites("Desconecta");
        boss.CuraoDebil = Sprites("CuraoDebil");
        boss.Aterriza = Sprites("Aterriza");
        boss.Despega = Sprites("Despega");
        boss.Iddle = Sprites("Iddle");
        boss.LeftAttack = Sprites("LeftAttack");
        boss.RightAttack = Sprites("RightAttack");
        boss.ZigZaging = Sprites("ZigZaging");
        Make("SpawnLeft", "Untagged", -8, 0, false);
        Make("SpawnRight", "Untagged", 8, 0, false);
        foreach (var (side, x) in new[] { ("Left", -10f), ("Right", 10f) })
        {
            var battery = Make("Battery" + side, "Untagged", x, -4);
            battery.AddComponent<BoxCollider2D>();
            var batteries = battery.AddComponent<Batteries>();
            batteries.Angel = angel;
            batteries.BatteryDestroyedSprite = Host.MakeSprite("BatteryDestroyedSprite");
            Make("Battery" + side + "U", "Untagged", x, -3);
            Make("Battery" + side + "Cell", "Battery" + side + "Cell", x, -5);
        }
        Make("BuildingsFront", "BuildingsFront", 0, 8);
        Make("BuildingsBack", "BuildingsBack", 0, 9);
        Make("EnergyBall", "EnergyBall", 0, 10);
    }
}
