/*
 * Lays out three rows of pins at Start, then keeps feeding each row from its entry side. Each row
 * has its own timer, and a new pin appears when the timer reaches 10 / PinSpeed seconds.
 */
using UnityEngine;

public class PinSpawnScript : MonoBehaviour
{
    private int PinNumber = 0;

    [SerializeField]
    private GameObject PinPrefab;

    /// <summary>
    /// Starting at 99 makes all three spawners fire on the first Update.
    /// </summary>
    private float PinSpawner1Timer = 99;
    private float PinSpawner2Timer = 99;
    private float PinSpawner3Timer = 99;


    private float PinWaitThreshold = 0;

    // Start is called before the first frame update
    private void Start()
    {
        // Row y 2 gets x from -10 to 11, row y 1 gets x from -9.5 to 10.5, and row y 0 gets x from
        // -10 to 14.
        for (int i = 0; i < 68; i++)
        {
            if (i < 22)
            {
                Object.Instantiate(PinPrefab, new Vector2(i - 10, 2f), Quaternion.identity);
            }

            else if (i >= 22 && i < 43)
            {
                Object.Instantiate(PinPrefab, new Vector2(i - 31.5f, 1f), Quaternion.identity);
            }

            else
            {
                Object.Instantiate(PinPrefab, new Vector2(i - 53, 0), Quaternion.identity);
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Main.main.RESTART == true)
        {

        }

        this.PinSpawner1Timer += Time.deltaTime;
        this.PinSpawner2Timer += Time.deltaTime;
        this.PinSpawner3Timer += Time.deltaTime;

        // Pins travel PinSpeed/10 units per second, so this wait keeps new pins 1 unit apart;
        // PinSpeed 20 gives 0.5 s.
        PinWaitThreshold = 10 / Main.main.PinSpeed;

        // Pin spawning for spawn 1
        if (PinSpawner1Timer >= PinWaitThreshold)
        {
            Object.Instantiate(PinPrefab, new Vector2(-11, 2f), Quaternion.identity);
            PinSpawner1Timer = 0;
        }

        // Pin spawning for spawn 2
        if (PinSpawner2Timer >= PinWaitThreshold)
        {
            // The middle row spawns on the right because Pin moves pins at y 1 leftward.
            Object.Instantiate(PinPrefab, new Vector2(11.5f, 1f), Quaternion.identity);
            PinSpawner2Timer = 0;
        }

        // Pin spawning for spawn 3
        if (PinSpawner3Timer >= PinWaitThreshold)
        {
            Object.Instantiate(PinPrefab, new Vector2(-11, 0f), Quaternion.identity);
            PinSpawner3Timer = 0;
        }
    }
}
