/*
 * Decides when power-up pickups appear and counts down the effects they grant. Once the player has
 * been alive 45 seconds it spawns one pickup at once. After that, while no effect is active and 5
 * seconds have passed without a spawn, it rolls a chance once a second, with odds that rise with
 * time and points earned since the last spawn; after 60 seconds it forces a spawn.
 * CollectableScript sets the flags and timers on pickup and MarbleScript reads them; zero gravity
 * is applied here through Physics2D.gravity.
 */
using UnityEngine;

public class CollectableSpawnerScript : MonoBehaviour
{
    [SerializeField]
    private GameObject CollectablePrefab;

    public static CollectableSpawnerScript collectablespawnerscript;
    public float SpawnChance;
    public bool isGroundValueActive;
    public float GroundValueTimer;
    public bool isZeroGravityActive;
    public float ZeroGravityTimer;
    public bool isPacManActive;
    public float PacManTimer;
    public float TimeSinceLastCollectableSpawned;
    public float TimeSinceSpawnChance;
    public int PointsSinceLastCollectableSpawned;
    public int PointsRedeemed;
    public bool PlayerIntroducedToCollectable;

    // Start is called before the first frame update
    void Start()
    {
        collectablespawnerscript = this;
        SpawnChance = 0f;
        isGroundValueActive = false;
        GroundValueTimer = 0f;
        isZeroGravityActive = false;
        ZeroGravityTimer = 0f;
        isPacManActive = false;
        PacManTimer = 0f;
        TimeSinceLastCollectableSpawned = 0f;
        TimeSinceSpawnChance = 0f;
        PointsSinceLastCollectableSpawned = 0;
        PointsRedeemed = 0;
        PlayerIntroducedToCollectable = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Main.main.RESTART)
        {
            isGroundValueActive = false;
            GroundValueTimer = 0f;
            isZeroGravityActive = false;
            ZeroGravityTimer = 0f;
            isPacManActive = false;
            PacManTimer = 0f;
            TimeSinceLastCollectableSpawned = 0f;
            TimeSinceSpawnChance = 0f;
            PointsSinceLastCollectableSpawned = 0;
            PointsRedeemed = 0;
            PlayerIntroducedToCollectable = false;
    }
        // PointsRedeemed is the score at the last spawn, so this is the points earned since then;
        // when Points is not above it, the previous value stays.
        if (PointsRedeemed < Main.main.Points)
        {
            PointsSinceLastCollectableSpawned = Main.main.Points - PointsRedeemed;
        }

        // Runs once per life, because the flag is cleared only on restart.
        if (PlayerController.playercontroller.TimeAlive > 45f && !PlayerIntroducedToCollectable)
        {
            SpawnCollectable();
            PlayerIntroducedToCollectable = true;
        }

        // Spawn timing advances only while no effect is running, so no new pickup appears during
        // an effect.
        if (PlayerController.playercontroller.TimeAlive > 45f && PlayerIntroducedToCollectable)
        {
            if (!collectablespawnerscript.isGroundValueActive && !collectablespawnerscript.isZeroGravityActive && !collectablespawnerscript.isPacManActive)
            {
                TimeSinceLastCollectableSpawned += Time.deltaTime;
                if (TimeSinceLastCollectableSpawned > 5)
                {
                    TimeSinceSpawnChance += Time.deltaTime;

                    if (TimeSinceSpawnChance > 1f)
                    {
                        // With more than 60 s since the last spawn a pickup is forced;
                        // SpawnCollectable resets that timer.
                        if (TimeSinceLastCollectableSpawned > 60)
                        {
                            SpawnCollectable();
                        }

                        else
                        {
                            // Example: 20 s since the last spawn and 80 points earned give
                            // SpawnChance 100, so a roll from 0 to 2100 beats 2000 about 100 times
                            // in 2100, near 4.8% per roll.
                            SpawnChance = Mathf.Ceil(TimeSinceLastCollectableSpawned + PointsSinceLastCollectableSpawned);

                            if (Random.Range(0f, 2000f + SpawnChance) > 2000f)
                            {
                                SpawnCollectable();
                            }

                            TimeSinceSpawnChance = 0f;
                        }
                    }
                }
            }
        }

        if (isGroundValueActive)
        {
            GroundValueTimer -= Time.deltaTime;
            if (GroundValueTimer <= 0f)
            {
                isGroundValueActive = false;
            }
        }

        if (isZeroGravityActive)
        {
            ZeroGravityTimer -= Time.deltaTime;
            if (ZeroGravityTimer <= 0f)
            {
                // Restores the gravity Main sets at start; while the timer runs, gravity is set to
                // zero every frame.
                Physics2D.gravity = new Vector3(0f, -7.3575f, 0f);
                isZeroGravityActive = false;
            }
            else
            {
                Physics2D.gravity = new Vector3(0f, 0f, 0f);
            }
        }
        if (isPacManActive)
        {
            PacManTimer -= Time.deltaTime;

            if (PacManTimer <= 0f)
            {
                isPacManActive = false;
            }
        }
    }

    void SpawnCollectable()
    {
        SpawnChance = 0f;
        TimeSinceLastCollectableSpawned = 0f;
        // Moves the points earned into PointsRedeemed so the next chance counts only points scored
        // after this spawn.
        PointsRedeemed += PointsSinceLastCollectableSpawned;
        PointsSinceLastCollectableSpawned = 0;
        // Pickups enter at x -11 and CollectableScript moves them right until x 11.
        Instantiate(CollectablePrefab, new Vector2(-11f, -1f), Quaternion.identity);
    }
}
