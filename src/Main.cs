/*
 * Holds shared game state in the static main instance: the score, counts per colour, the Input
 * direction string the cannon follows, and the RESTART flag. While RESTART is true, the cannon,
 * marbles, pickups and spawner reset their own state, and this script zeroes counts and points and
 * restores gravity and time scale.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    public GameObject Marble;
    public GameObject Cannon;
    public GameObject PinCountText;
    public GameObject Player;


    public static Main main;

    public bool RESTART;
    public int DefaultMarblesCollected;
    public int GreenMarblesCollected;
    public int BlueMarblesCollected;
    public bool BlueIntroduced;
    public bool GreenIntroduced;
    public bool RedIntroduced;
    public float Stopwatch1;
    public float Stopwatch2;
    public int Points;
    public string Input;
    public float PinSpeed;

    void Start()
    {
        RESTART = false;
        // CollectableSpawnerScript restores this same gravity when zero gravity ends.
        Physics2D.gravity = new Vector3(0f, -7.3575f, 0f);
        BlueIntroduced = false;
        GreenIntroduced = false;
        RedIntroduced = false;
        Time.timeScale = 1f;
        main = this;
        Stopwatch1 += 0.5f;
        PinSpeed = 8f;
    }

    // Update is called once per frame
    void Update()
    {
        // RESTART is not cleared here, so the reset repeats every frame while it stays true.
        if (RESTART)
        {
            DefaultMarblesCollected = 0;
            GreenMarblesCollected = 0;
            BlueMarblesCollected = 0;
            BlueIntroduced = false;
            GreenIntroduced = false;
            RedIntroduced = false;
            Points = 0;
            Physics2D.gravity = new Vector3(0f, -7.3575f, 0f);
            Time.timeScale = 1f;
            Stopwatch1 = 0f;
            PinSpeed = 8f;
        }
        Stopwatch1 += Time.deltaTime;
        Stopwatch2 += Time.deltaTime;
    }

}
