// Starts the game as its host would: registers the scenes in build order, loads Street (or the
// scene named on the command line) and plays one frame per input line, printing the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
Host.Load(args.Length > 0 ? args[0] : "Street");
var mouse = new Vector3(640, 360, 0);
int frame = 0;
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.StartsWith("#")) continue;
    int count = 1, star = line.LastIndexOf('*');
    if (star >= 0 && int.TryParse(line.Substring(star + 1), out count)) line = line.Substring(0, star);
    else count = 1;
    var held = new List<KeyCode>();
    foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        var xy = word.TrimStart('@').Split(',');
        if (word.StartsWith("@") && xy.Length == 2 && float.TryParse(xy[0], out float x) && float.TryParse(xy[1], out float y))
            mouse = new Vector3(x, y, 0);
        else if (Enum.GetNames<KeyCode>().Contains(word)) held.Add(Enum.Parse<KeyCode>(word));
        else Console.Error.WriteLine("not a key: " + word);
    }
    for (int i = 0; i < count && !Host.Quitting; i++, frame++) Host.Step(mouse, held.ToArray());

    Console.WriteLine($"frame {frame} scene {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}");
    foreach (var o in Host.Objects)
    {
        var renderer = o.GetComponent<SpriteRenderer>();
        string look = "";
        if (renderer != null && renderer.enabled && renderer.sprite != null)
        {
            var c = renderer.color;
            look = " " + renderer.sprite.name + (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : " " + c);
        }
        Console.WriteLine($"  {o.name} {o.tag} {o.transform.position.x:F2} {o.transform.position.y:F2}{look}");
    }
    if (Host.Quitting)
    {
        Console.WriteLine("quit");
        break;
    }
}
