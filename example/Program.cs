// Starts the game: loads the scene, then runs frames in real time until standard input ends. Each
// line of input is the mouse's x in screen pixels (0 to 1920), or "click" for the left button;
// once a second the HUD is printed.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

GameScene scene = GameScene.Load();
var lines = new ConcurrentQueue<string>();
Task reader = Task.Run(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        lines.Enqueue(line.Trim());
    }
});

Stopwatch hud = Stopwatch.StartNew();
while (!reader.IsCompleted || !lines.IsEmpty)
{
    // A click holds back the lines after it, so that each click gets a frame of its own.
    while (lines.TryDequeue(out string line))
    {
        if (line == "click")
        {
            SceneRunner.Click();
            break;
        }

        if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
        {
            Input.mousePosition = new Vector3(x, 540f, 0f);
        }
    }

    SceneRunner.Frame();
    if (hud.ElapsedMilliseconds >= 1000)
    {
        hud.Restart();
        Console.WriteLine(scene.Hud());
    }
}
