/*
 * Builds the game's scene in code. Each object and prefab gets the components and field values
 * that its scripts read, each prefab is linked to the spawner that copies it, and each UI text is
 * linked to the script that writes it. Load must run first, because SceneRunner.Reset empties the
 * scene list, coroutines and contacts and restarts the clock. No script's Start runs until the
 * first SceneRunner.Frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does what Unity's loading of the game's scene does: creates its objects and prefabs with the
/// components and values that the scripts read. The tests load the scene through it too.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Load fills these with the same components it hands to the scripts, so reading them shows
    /// what the scripts last wrote.
    /// </summary>
    public GameObject Player;
    public GameObject YouDiedText;
    public Image[] Hearts;
    public AudioSource[] Songs;
    public TextMeshProUGUI Score;
    public TextMeshProUGUI DefaultMarbles;
    public TextMeshProUGUI GreenMarbles;
    public TextMeshProUGUI BlueMarbles;
    public TextMeshProUGUI PowerUp;
    public TextMeshProUGUI Fps;

    /// <summary>
    /// Empties the stand-in's scene and creates the game's; its first frame starts the scripts.
    /// </summary>
    public static GameScene Load()
    {
        // Reset has to run before anything is built: new GameObject adds itself to the scene list
        // at once, so clearing afterwards would drop it.
        SceneRunner.Reset();
        var scene = new GameScene();
        new GameObject("Main").AddComponent<Main>();
        new GameObject("Cannon").AddComponent<CannonScript>();

        // Prefab keeps the object out of the scene list, so it is neither updated nor collided
        // with. Each Instantiate copies it into the scene as Marble(Clone) with public and
        // [SerializeField] fields such as Ball carried over.
        GameObject marble = SceneRunner.Prefab("Marble");
        marble.AddComponent<MarbleScript>().Ball = new PhysicsMaterial2D();
        // A SpriteRenderer makes an object a collision target in Simulate, and the Rigidbody2D
        // makes a clone a mover while its body is Dynamic and simulated.
        marble.AddComponent<SpriteRenderer>();
        marble.AddComponent<Rigidbody2D>();
        new GameObject("CannonLoader").AddComponent<CannonLoaderScript>().MarblePrefab = marble;

        GameObject pin = SceneRunner.Prefab("Pin");
        pin.AddComponent<Pin>();
        pin.AddComponent<SpriteRenderer>();
        // Overlap treats localScale as the box's full width and height, so a pin collides as a 0.4
        // by 0.4 square around its position.
        pin.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        GameObject pinLight = SceneRunner.Prefab("PinLight");
        // Copy rebuilds children after their parent, so each pin clone gets its own PinLight,
        // which the end-of-frame pass destroys along with its pin.
        pinLight.transform.parent = pin.transform;
        pinLight.AddComponent<Light>();
        pinLight.AddComponent<PinLightController>();
        SetSerialized(new GameObject("PinSpawner").AddComponent<PinSpawnScript>(), "PinPrefab", pin);

        GameObject collectable = SceneRunner.Prefab("Collectable");
        collectable.AddComponent<CollectableScript>();
        collectable.AddComponent<SpriteRenderer>();
        collectable.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        SetSerialized(new GameObject("CollectableSpawner").AddComponent<CollectableSpawnerScript>(), "CollectablePrefab", collectable);

        // The paddle is 2 by 0.3 units at y -4.35, so its top edge is at -4.2. The ground below
        // spans x -11 to 11 and y -6 to -5.
        scene.Player = Box("Player", new Vector3(0f, -4.35f), new Vector3(2f, 0.3f, 1f));
        scene.Player.AddComponent<PlayerController>();
        Box("Ground", new Vector3(0f, -5.5f), new Vector3(22f, 1f, 1f));

        GameObject background = new GameObject("BackgroundLight");
        background.AddComponent<Light>();
        background.AddComponent<BackgroundLightScript>();

        MusicManagerScript music = new GameObject("MusicManager").AddComponent<MusicManagerScript>();
        SetSerialized(music, "MaxVolume", 1f);
        SetSerialized(music, "VolumeChangeRate", 0.5f);
        // Songs holds the sources in easy, medium, hard order, matching the three song fields of
        // the music script.
        scene.Songs = new[] { "EasySong", "MediumSong", "HardSong" }.Select(name => new GameObject(name).AddComponent<AudioSource>()).ToArray();
        music.EasySong = scene.Songs[0].gameObject;
        music.MediumSong = scene.Songs[1].gameObject;
        music.HardSong = scene.Songs[2].gameObject;

        scene.Score = Text("ScoreText");
        // Each text script gets the very component kept on the scene, so Hud reads whatever that
        // script writes.
        scene.Score.gameObject.AddComponent<ScoreText>().PointsText = scene.Score;
        scene.DefaultMarbles = Text("DefaultMarblesCollectedText");
        scene.DefaultMarbles.gameObject.AddComponent<DefaultMarblesCollectedScript>().DefaultMarblesCollectedText = scene.DefaultMarbles;
        scene.GreenMarbles = Text("GreenMarblesCollectedText");
        scene.GreenMarbles.gameObject.AddComponent<GreenMarblesCollectedScript>().GreenMarblesCollectedText = scene.GreenMarbles;
        scene.BlueMarbles = Text("BlueMarblesCollectedText");
        scene.BlueMarbles.gameObject.AddComponent<BlueMarblesCollectedScript>().BlueMarblesCollectedText = scene.BlueMarbles;
        scene.PowerUp = Text("PowerUpText");
        scene.PowerUp.gameObject.AddComponent<PowerUpTextScript>().PowerUpText = scene.PowerUp;
        scene.Fps = Text("FPSText");
        scene.Fps.gameObject.AddComponent<FPSTextScript>();

        // The death text's script sits on another object, since hiding the text stops its object.
        scene.YouDiedText = Text("YouDiedText").gameObject;
        new GameObject("YouDied").AddComponent<YouDiedTextScript>().YouDiedText = scene.YouDiedText.GetComponent<TextMeshProUGUI>();

        scene.Hearts = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            scene.Hearts[i] = new GameObject("HeartImage" + (i + 1)).AddComponent<Image>();
            scene.Hearts[i].gameObject.AddComponent<HeartImagesUIScript>();
        }

        return scene;
    }

    /// <summary>
    /// One line of what the player reads on the screen.
    /// </summary>
    public string Hud()
    {
        var parts = new List<string>
        {
            "Score " + Score.text,
            "Hearts " + Hearts.Count(heart => heart.enabled),
            $"Marbles {DefaultMarbles.text} default, {GreenMarbles.text} green, {BlueMarbles.text} blue",
            PowerUp.text,
            Fps.text,
        };
        if (YouDiedText.activeSelf)
        {
            parts.Add(YouDiedText.GetComponent<TextMeshProUGUI>().text);
        }

        // Empty parts are left out, so a blank power-up or FPS text adds no separator. For
        // example, score 42, two hearts and counts 3, 4 and 5 with both blank give "Score 42 |
        // Hearts 2 | Marbles 3 default, 4 green, 5 blue".
        return string.Join(" | ", parts.Where(part => part != ""));
    }

    static GameObject Box(string name, Vector3 position, Vector3 scale)
    {
        GameObject box = new GameObject(name);
        box.AddComponent<SpriteRenderer>();
        box.transform.position = position;
        box.transform.localScale = scale;
        return box;
    }

    static TextMeshProUGUI Text(string name)
    {
        return new GameObject(name).AddComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as Unity's scene loading does.
    /// </summary>
    static void SetSerialized(object script, string field, object value)
    {
        // A private field declared on a base class is not found. In that case GetField returns
        // null and SetValue throws a NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
