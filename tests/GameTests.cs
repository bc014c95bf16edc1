/*
 * Checks the game end to end. The constructor builds a fresh scene and runs its first frame; each
 * test then runs real-time frames, steers the scripts by writing their public fields, their static
 * instances and Input, and asserts on what the scene holds afterwards. Run and RunUntil drive the
 * frames, Fire launches exactly one marble and places it, and ColourPins scrolls the rows fast
 * until a red, a green and a blue pin are on screen. SceneRunner, Input and Physics2D keep their
 * state in statics, so the tests rely on xUnit running one class's tests one at a time, as it does
 * by default.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a job of the game: each loads the scene through the start's own GameScene and runs
/// real-time frames through the stand-in.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Field initialisers run before the constructor body, and xUnit builds a new instance for each
    /// test, so every test starts from a freshly loaded scene and a reset SceneRunner.
    /// </summary>
    readonly GameScene Scene = GameScene.Load();

    /// <summary>
    /// Loads the scene and runs its first frame, which starts the scripts.
    /// </summary>
    public GameTests()
    {
        // Input.mousePosition is static and Reset leaves it alone. Setting it here to the middle
        // of the 0 to 1920 range keeps the first frame from seeing the last test's value.
        Input.mousePosition = new Vector3(960f, 540f, 0f);
        SceneRunner.Frame();
    }

    /// <summary>
    /// Searches the scene list only, so the prefabs outside it are never matched. Clones carry the
    /// (Clone) suffix that Instantiate adds.
    /// </summary>
    static IEnumerable<GameObject> Named(string name) => SceneRunner.Objects.Where(obj => obj.name == name);

    static IEnumerable<GameObject> Pins => Named("Pin(Clone)");

    static IEnumerable<GameObject> Marbles => Named("Marble(Clone)");

    static bool Gone(GameObject obj) => !SceneRunner.Objects.Contains(obj);

    /// <summary>
    /// Counts a marble as fired once its y velocity is negative; the loading test expects exactly
    /// -4 just after firing.
    /// </summary>
    static bool Launched(GameObject marble) => marble.GetComponent<Rigidbody2D>().velocity.y < 0f;

    /// <summary>
    /// Frame waits out a sixtieth of a second each time, so Run(1) is about 60 frames, and the game
    /// time passed stays close to the real time.
    /// </summary>
    static void Run(double seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds)
        {
            SceneRunner.Frame();
        }
    }

    /// <summary>
    /// The condition is checked before each frame, so a condition that is already true runs no
    /// frame at all. The timeout is in real seconds and fails the test with "timed out".
    /// </summary>
    static void RunUntil(Func<bool> done, double timeout = 3)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.Elapsed.TotalSeconds < timeout, "timed out");
            SceneRunner.Frame();
        }
    }

    /// <summary>
    /// Lets the cannon fire its loaded marble at once and no more, then places that marble at
    /// (x, y) falling at 4 units a second, as the given type.
    /// </summary>
    static GameObject Fire(float x, float y, string type)
    {
        CannonScript cannon = CannonScript.cannonscript;
        // Marbles already falling are noted so that the search below matches only the newly fired
        // one.
        List<GameObject> before = Marbles.Where(Launched).ToList();
        cannon.InitialFireRate = cannon.FireRate = 0f;
        RunUntil(() => Marbles.Any(marble => Launched(marble) && !before.Contains(marble)));
        cannon.InitialFireRate = cannon.FireRate = 1e9f;
        GameObject fired = Marbles.First(marble => Launched(marble) && !before.Contains(marble));
        fired.transform.position = new Vector3(x, y, 0f);
        // Overriding position and velocity makes the fall independent of where the cannon was.
        // Under the start's gravity of -7.3575, the downward speed grows by about 0.12 each frame
        // (7.3575 / 60).
        fired.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -4f);
        fired.tag = type;
        return fired;
    }

    /// <summary>
    /// Past 30 s alive the next three pins are almost surely red, green and blue; runs the rows
    /// fast until each colour has a pin well inside the screen.
    /// </summary>
    static void ColourPins()
    {
        // Sets TimeAlive past 30 s and runs the rows at 80, ten times the 8 set back afterwards.
        PlayerController.playercontroller.TimeAlive = 30.5f;
        Main.main.PinSpeed = 80f;
        // Requires each colour within 9 units of the centre, the same bound PinOf uses, and fails
        // after RunUntil's 3 s default.
        RunUntil(() => new[] { "RedPin", "GreenPin", "BluePin" }.All(tag => Pins.Any(pin => pin.tag == tag && Math.Abs(pin.transform.position.x) < 9f)));
        Main.main.PinSpeed = 8f;
    }

    static GameObject PinOf(string tag) => Pins.First(pin => pin.tag == tag && Math.Abs(pin.transform.position.x) < 9f);

    [Fact]
    public void StartOfPlayFillsTheRowsAndSetsTheStage()
    {
        Run(0.1);

        foreach (float row in new[] { 2f, 1f, 0f })
        {
            Assert.True(Pins.Count(pin => pin.transform.position.y == row) >= 20);
        }
        Assert.Equal(new Vector3(0f, 3.58f, 0f), CannonScript.cannonscript.transform.position);
        // Physics2D.gravity is static and starts at -9.81; the expected -7.3575 is three quarters
        // of that.
        Assert.Equal(new Vector2(0f, -7.3575f), Physics2D.gravity);
        Assert.Equal(0f, Named("BackgroundLight").Single().GetComponent<Light>().intensity);
        Assert.Equal(new[] { true, false, false }, Scene.Songs.Select(song => song.isPlaying));
    }

    [Fact]
    public void PaddleFollowsTheMouseAndEarnsAPointASecond()
    {
        Input.mousePosition = new Vector3(1920f, 540f, 0f);
        Run(1.1);
        // Exact equality requires the paddle to be placed at the mouse's mapped x, not eased
        // toward it. The next checks expect one frame to carry it to -9.5 at the left edge.
        Assert.Equal(9.5f, Scene.Player.transform.position.x);
        Assert.Equal(1, Main.main.Points);

        Input.mousePosition = new Vector3(0f, 540f, 0f);
        SceneRunner.Frame();
        Assert.Equal(-9.5f, Scene.Player.transform.position.x);

        Input.mousePosition = new Vector3(1008f, 540f, 0f);
        SceneRunner.Frame();
        Assert.Equal(0.5f, Scene.Player.transform.position.x);
    }

    [Fact]
    public void CannonChasesThePaddleAndFiresFasterWithTime()
    {
        // With the mouse right of centre, after half a second the cannon is expected to head right
        // on the right half, with CannonXccel above 0.3. Two frames after the mouse jumps to the
        // left edge, it should report left with CannonXccel below 0.25.
        Input.mousePosition = new Vector3(1400f, 540f, 0f);
        Run(0.5);
        CannonScript cannon = CannonScript.cannonscript;
        Assert.Equal("right", cannon.CannonDirection);
        Assert.True(cannon.transform.position.x > 0f);
        Assert.True(cannon.CannonXccel > 0.3f);

        Input.mousePosition = new Vector3(0f, 540f, 0f);
        SceneRunner.Frame();
        SceneRunner.Frame();
        Assert.Equal("left", cannon.CannonDirection);
        Assert.True(cannon.CannonXccel < 0.25f);

        PlayerController.playercontroller.TimeAlive = 50f;
        SceneRunner.Frame();
        Assert.Equal(2000f, cannon.FireRate);
    }

    [Fact]
    public void MarbleWaitsOnTheCannonUntilFiredThenTheNextIsLoaded()
    {
        RunUntil(() => Marbles.Any());
        Input.mousePosition = new Vector3(1400f, 540f, 0f);
        Run(0.3);
        CannonScript cannon = CannonScript.cannonscript;
        GameObject marble = Marbles.Single();
        Rigidbody2D body = marble.GetComponent<Rigidbody2D>();
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);
        // Simulate skips a Static body, so the loaded marble is expected to sit exactly at the
        // cannon's x and y 3 rather than fall.
        Assert.Equal(new Vector3(cannon.CannonX, 3f, 0f), marble.transform.position);

        // Sets the first shot 300 ms past the cooldown's current reading. If that reads 1200 ms,
        // the shot is due at 1500, so the marble should still be Static 0.15 s later and Dynamic
        // within the next second.
        cannon.InitialFireRate = cannon.CannonCooldown.ElapsedMilliseconds + 300f;
        Run(0.15);
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);
        RunUntil(() => body.bodyType == RigidbodyType2D.Dynamic, 1);
        Assert.True(CannonLoaderScript.cannonloaderscript.CannonVelocityInfluence > 0f);
        // RunUntil stops as soon as the body reads Dynamic, before another frame's Simulate could
        // add gravity. That is why the y velocity can be compared with exactly -4.
        Assert.Equal(new Vector2(CannonLoaderScript.cannonloaderscript.CannonVelocityInfluence, -4f), body.velocity);

        RunUntil(() => Marbles.Count() == 2, 1);
        Assert.InRange(cannon.CannonCooldown.ElapsedMilliseconds, 250, 500);
    }

    [Fact]
    public void PinsTakeColoursWithTimeScrollAndPulse()
    {
        Run(0.1);
        Assert.All(Pins, pin => Assert.Equal("DefaultPin", pin.tag));
        GameObject[] rows = new[] { 2f, 1f, 0f }.Select(row => Pins.First(pin => pin.transform.position.y == row && Math.Abs(pin.transform.position.x) < 5f)).ToArray();
        float[] start = rows.Select(pin => pin.transform.position.x).ToArray();
        Run(0.3);
        Assert.True(rows[0].transform.position.x > start[0]);
        Assert.True(rows[1].transform.position.x < start[1]);
        Assert.True(rows[2].transform.position.x > start[2]);

        // Each colour's first pin is almost surely that colour once its time has come.
        Main.main.PinSpeed = 80f;
        // A fresh GameObject is tagged Untagged, so each wait ends on the first new pin that has
        // been given a tag.
        foreach ((float alive, string colour) in new[] { (10.5f, "BluePin"), (20.5f, "GreenPin"), (30.5f, "RedPin") })
        {
            List<GameObject> before = Pins.ToList();
            PlayerController.playercontroller.TimeAlive = alive;
            RunUntil(() => Pins.Any(pin => !before.Contains(pin) && pin.tag != "Untagged"));
            Assert.Contains(Pins.Except(before), pin => pin.tag == colour);
        }
        ColourPins();
        // Copy keeps the hierarchy, so each PinLight's parent is its own pin clone, whose colour
        // the light is expected to copy.
        Assert.All(Named("PinLight"), light => Assert.Equal(light.transform.parent.GetComponent<SpriteRenderer>().color, light.GetComponent<Light>().color));

        GameObject red = PinOf("RedPin");
        Fire(red.transform.position.x, red.transform.position.y + 0.4f, "DefaultMarble");
        // The hit pin is expected to grow above its 0.4 scale and then return to exactly 0.4, each
        // within a second.
        RunUntil(() => red.transform.localScale.x > 0.4f, 1);
        RunUntil(() => red.transform.localScale.x == 0.4f, 1);

        // The rows stay filled once every starting pin has scrolled away.
        List<GameObject> first = Pins.ToList();
        Main.main.PinSpeed = 80f;
        Run(3);
        Assert.DoesNotContain(Pins, pin => first.Contains(pin));
        foreach (float row in new[] { 2f, 1f, 0f })
        {
            Assert.True(Pins.Count(pin => pin.transform.position.y == row) >= 18);
        }
    }

    [Fact]
    public void PinsChangeTheMarblesThatPassThem()
    {
        ColourPins();
        // Each case lists the marble's tag and the pin's tag, then the expected tag, scale, mass
        // and colour. In every case mass equals scale over 0.18, so 0.12 gives 0.667 and 0.36
        // gives 2.
        var cases = new[]
        {
            ("DefaultMarble", "GreenPin", "GreenMarble", 0.12f, 0.667f, Color.green),
            ("DefaultMarble", "BluePin", "BlueMarble", 0.36f, 2f, Color.blue),
            ("DefaultMarble", "RedPin", "RedMarble", 0.18f, 1f, Color.red),
            ("GreenMarble", "BluePin", "DefaultMarble", 0.18f, 1f, Color.white),
            ("BlueMarble", "GreenPin", "DefaultMarble", 0.18f, 1f, Color.white),
        };
        foreach ((string type, string pinTag, string becomes, float scale, float mass, Color colour) in cases)
        {
            GameObject pin = PinOf(pinTag);
            // The marble starts 0.35 above the pin, falling at 4 units a second, and its first
            // change of tag is taken as that pin's effect.
            GameObject marble = Fire(pin.transform.position.x, pin.transform.position.y + 0.35f, type);
            RunUntil(() => marble.tag != type, 1);
            Assert.Equal(becomes, marble.tag);
            Assert.Equal(scale, marble.transform.localScale.x);
            Assert.Equal(mass, marble.GetComponent<Rigidbody2D>().mass);
            Assert.Equal(colour, marble.GetComponent<SpriteRenderer>().color);
        }
    }

    [Fact]
    public void PaddleCatchesMarblesAndTheGroundTakesThem()
    {
        Main main = Main.main;
        PlayerController player = PlayerController.playercontroller;
        CollectableSpawnerScript powers = CollectableSpawnerScript.collectablespawnerscript;
        // Keeps the point a second out of the sums.
        player.TimeAlivePointRedeemer = -1000f;

        // Fires a marble from (x, y), waits until it leaves the scene and checks the change in
        // points. From y -3.9 it lands on the paddle, whose top is at -4.2. From (5, -4.8) it
        // falls well right of the centred paddle onto the ground, whose top is at -5.
        void Drop(float x, float y, string type, int points)
        {
            int before = main.Points;
            GameObject marble = Fire(x, y, type);
            RunUntil(() => Gone(marble), 1);
            Assert.Equal(before + points, main.Points);
        }

        Drop(0f, -3.9f, "DefaultMarble", 2);
        Drop(0f, -3.9f, "GreenMarble", 6);
        Drop(0f, -3.9f, "BlueMarble", 6);
        Assert.Equal((1, 1, 1), (main.DefaultMarblesCollected, main.GreenMarblesCollected, main.BlueMarblesCollected));
        Drop(0f, -3.9f, "RedMarble", 0);
        Assert.Equal(2, player.PlayerHealth);

        powers.isPacManActive = true;
        powers.PacManTimer = 10f;
        Drop(0f, -3.9f, "RedMarble", 2);
        Assert.Equal(2, player.PlayerHealth);
        powers.isPacManActive = false;

        // On the ground, a default marble is expected to score nothing until GroundValue is active
        // and 3 after that, while green scores 6 and red nothing.
        Drop(5f, -4.8f, "DefaultMarble", 0);
        powers.isGroundValueActive = true;
        powers.GroundValueTimer = 10f;
        Drop(5f, -4.8f, "DefaultMarble", 3);
        Drop(5f, -4.8f, "GreenMarble", 6);
        Drop(5f, -4.8f, "RedMarble", 0);
        powers.isGroundValueActive = false;

        Drop(0f, -3.9f, "RedBlueMarble", 0);
        Assert.Equal(0, player.PlayerHealth);
    }

    [Fact]
    public void PowerUpsDriftAndGrantTheirEffects()
    {
        CollectableSpawnerScript powers = CollectableSpawnerScript.collectablespawnerscript;
        var texts = new Dictionary<string, string>
        {
            ["GroundValue"] = "Ground Value Active!",
            ["ZeroGravity"] = "Zero Gravity Active!",
            ["PacMan"] = "Pac Man Mode Active!",
        };
        GameObject Spawned()
        {
            RunUntil(() => Named("Collectable(Clone)").Any(obj => obj.tag != "Untagged"), 1);
            return Named("Collectable(Clone)").Single();
        }
        // Sets both spawner timers high (61 s since the last spawn, 1.1 s since the last chance)
        // so that Spawned can find a new collectable.
        void ForceSpawn()
        {
            powers.TimeSinceLastCollectableSpawned = 61f;
            powers.TimeSinceSpawnChance = 1.1f;
        }

        // Nothing is expected to spawn at 44 s alive; at 45.5 s one is expected within a second.
        PlayerController.playercontroller.TimeAlive = 44f;
        Run(0.2);
        Assert.Empty(Named("Collectable(Clone)"));
        PlayerController.playercontroller.TimeAlive = 45.5f;
        GameObject drifting = Spawned();
        float x = drifting.transform.position.x;
        SceneRunner.Frame();
        Assert.True(drifting.transform.position.x > x);
        // Moves the collectable to x 10.95, just inside the ground's right end at 11, and expects
        // it to leave the scene within a second.
        drifting.transform.position = new Vector3(10.95f, -1f, 0f);
        RunUntil(() => Gone(drifting), 1);

        ForceSpawn();
        GameObject hit = Spawned();
        // The marble starts at y -0.6, falling onto the collectable moved to -1 below it. A red
        // marble is expected to remove it without any effect, while the default marble below
        // should grant its effect.
        Fire(-5f, -0.6f, "RedMarble");
        hit.transform.position = new Vector3(-5f, -1f, 0f);
        RunUntil(() => Gone(hit), 1);
        Assert.False(powers.isGroundValueActive || powers.isZeroGravityActive || powers.isPacManActive);

        ForceSpawn();
        GameObject caught = Spawned();
        string type = caught.tag;
        // The tag read before the catch chooses which flag, timer and text are checked. The timer
        // should be just under 10 s after the frames of the catch.
        Fire(5f, -0.6f, "DefaultMarble");
        caught.transform.position = new Vector3(5f, -1f, 0f);
        RunUntil(() => Gone(caught), 1);
        var effects = new Dictionary<string, (bool, float)>
        {
            ["GroundValue"] = (powers.isGroundValueActive, powers.GroundValueTimer),
            ["ZeroGravity"] = (powers.isZeroGravityActive, powers.ZeroGravityTimer),
            ["PacMan"] = (powers.isPacManActive, powers.PacManTimer),
        };
        Assert.True(effects[type].Item1);
        Assert.InRange(effects[type].Item2, 9.5f, 10f);
        Assert.Equal(texts[type], Scene.PowerUp.text);

        powers.isGroundValueActive = powers.isPacManActive = false;
        powers.isZeroGravityActive = true;
        // With 0.3 s left, one frame is expected to show zero gravity and its text. Within a
        // second the effect should end and gravity should be back at -7.3575.
        powers.ZeroGravityTimer = 0.3f;
        SceneRunner.Frame();
        Assert.Equal(new Vector2(0f, 0f), Physics2D.gravity);
        Assert.Equal(texts["ZeroGravity"], Scene.PowerUp.text);
        RunUntil(() => !powers.isZeroGravityActive, 1);
        Assert.Equal(new Vector2(0f, -7.3575f), Physics2D.gravity);
    }

    [Fact]
    public void HudShowsScoreCountsHeartsAndFramesPerSecond()
    {
        Main.main.Points = 42;
        Main.main.DefaultMarblesCollected = 3;
        Main.main.GreenMarblesCollected = 4;
        Main.main.BlueMarblesCollected = 5;
        PlayerController.playercontroller.PlayerHealth = 2;
        SceneRunner.Frame();
        Assert.Equal(new[] { "42", "3", "4", "5" }, new[] { Scene.Score, Scene.DefaultMarbles, Scene.GreenMarbles, Scene.BlueMarbles }.Select(text => text.text));
        Assert.Equal(new[] { true, true, false }, Scene.Hearts.Select(heart => heart.enabled));
        PlayerController.playercontroller.PlayerHealth = 1;
        SceneRunner.Frame();
        Assert.Equal(new[] { true, false, false }, Scene.Hearts.Select(heart => heart.enabled));
        Assert.Matches(@"^\d+ FPS$", Scene.Fps.text);
    }

    [Fact]
    public void DeathShowsTheScoreAndAClickRestarts()
    {
        Main main = Main.main;
        PlayerController player = PlayerController.playercontroller;
        ColourPins();
        RunUntil(() => Marbles.Any());
        List<GameObject> marbles = Marbles.ToList();
        // Zero gravity is switched on for ten seconds. The living click should leave it at zero,
        // and the restart should bring back -7.3575.
        CollectableSpawnerScript.collectablespawnerscript.isZeroGravityActive = true;
        CollectableSpawnerScript.collectablespawnerscript.ZeroGravityTimer = 10f;
        player.TimeAlivePointRedeemer = -1000f;
        main.Points = 77;
        main.DefaultMarblesCollected = main.GreenMarblesCollected = main.BlueMarblesCollected = 1;
        Input.mousePosition = new Vector3(1400f, 540f, 0f);
        Run(0.3);

        // A click while alive changes nothing.
        SceneRunner.Click();
        Run(0.1);
        Assert.Equal(77, main.Points);
        Assert.Equal(new Vector2(0f, 0f), Physics2D.gravity);

        player.PlayerHealth = 0;
        Run(0.1);
        Assert.Equal(-14.35f, Scene.Player.transform.position.y);
        Assert.True(Scene.YouDiedText.activeSelf);
        Assert.Equal("You died. You scored 77 points! Click anywhere to restart.", Scene.YouDiedText.GetComponent<TextMeshProUGUI>().text);

        Input.mousePosition = new Vector3(960f, 540f, 0f);
        SceneRunner.Click();
        // Input.Clicked is cleared at the end of every frame, so only the first of these two
        // frames sees the click.
        SceneRunner.Frame();
        SceneRunner.Frame();
        Assert.False(Scene.YouDiedText.activeSelf);
        Assert.Equal((0, 0, 0, 0), (main.Points, main.DefaultMarblesCollected, main.GreenMarblesCollected, main.BlueMarblesCollected));
        Assert.Equal(3, player.PlayerHealth);
        Assert.Equal(-4.35f, Scene.Player.transform.position.y);
        Assert.All(Scene.Hearts, heart => Assert.True(heart.enabled));
        Assert.Equal(new Vector2(0f, -7.3575f), Physics2D.gravity);
        Assert.InRange(CannonScript.cannonscript.transform.position.x, -0.05f, 0.05f);
        Assert.Equal(3000f, CannonScript.cannonscript.InitialFireRate);
        Assert.All(marbles, marble => Assert.True(Gone(marble)));
        Assert.All(Pins, pin => Assert.Equal(Color.white, pin.GetComponent<SpriteRenderer>().color));
    }

    [Fact]
    public void MusicCrossfadesWithTheScoreAndStartsOverAfterARestart()
    {
        AudioSource easy = Scene.Songs[0], medium = Scene.Songs[1], hard = Scene.Songs[2];
        void CrossfadeAt(int points, AudioSource from, AudioSource to)
        {
            Main.main.Points = points;
            // AudioSource clamps volume to 0..1, so a fade can reach exactly 1 and 0, and these
            // equalities can end the wait.
            RunUntil(() => to.volume == 1f && from.volume == 0f);
            Assert.True(to.isPlaying);
        }

        RunUntil(() => easy.volume == 1f);
        Assert.True(easy.isPlaying);
        CrossfadeAt(100, easy, medium);
        CrossfadeAt(500, medium, hard);

        PlayerController.playercontroller.PlayerHealth = 0;
        SceneRunner.Frame();
        // One frame after death no song is expected to play. After a click, the easy song should
        // play again from low volume while hard stays at 0, and the same two crossfades must
        // repeat.
        Assert.DoesNotContain(Scene.Songs, song => song.isPlaying);

        SceneRunner.Click();
        RunUntil(() => easy.isPlaying && easy.volume > 0.2f);
        Assert.Equal(0f, hard.volume);
        CrossfadeAt(100, easy, medium);
        CrossfadeAt(500, medium, hard);
    }
}
