/*
 * Moves the cannon sideways toward the player's x position by writing Main.main.Input, speeding up
 * while it keeps one direction. It also shortens the launch interval the longer the player
 * survives. Other scripts read the static cannonscript instance, its cooldown stopwatch, FireRate,
 * CannonX, CannonDirection and CannonXccel to place, time and aim marbles.
 */
using System.Diagnostics;
using UnityEngine;

public class CannonScript : MonoBehaviour
{
    /// <summary>
    /// Milliseconds since the last launch; MarbleScript compares this with FireRate and restarts it
    /// after each shot.
    /// </summary>
    public Stopwatch CannonCooldown = Stopwatch.StartNew();

    public bool IsCannonMoving;
    public float CannonXccel;
    public float CannonSpeed;
    public float CannonX;

    public static CannonScript cannonscript;
    public int Ammo;
    public float InitialFireRate;
    public float FireRate;
    int PointsForFireRate;
    int PointsForFireRateRedeemed;

    public float CannonMaxPatience;
    public float CannonPatience;
    public float CannonProximity;
    public string CannonDirection;


    // Start is called before the first frame update
    void Start()
    {
        CannonMaxPatience = 5;
        CannonPatience = CannonMaxPatience;
        CannonDirection = "none";
        CannonSpeed = 1;
        FireRate = 3000;
        InitialFireRate = FireRate;
        PointsForFireRate = 0;
        PointsForFireRateRedeemed = 0;
        cannonscript = this;
        Ammo = 5;
        CannonCooldown.Start();
        transform.position = new Vector2(0f, 3.58f);
        CannonXccel = 0.2f;
        IsCannonMoving = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Main.main.RESTART)
        {
            CannonMaxPatience = 5;
            CannonPatience = CannonMaxPatience;
            CannonDirection = "none";
            CannonSpeed = 1;
            FireRate = 3000;
            InitialFireRate = FireRate;
            PointsForFireRate = 0;
            PointsForFireRateRedeemed = 0;
            cannonscript = this;
            Ammo = 5;
            CannonCooldown.Start();
            transform.position = new Vector2(0f, 3.58f);
            CannonXccel = 0.2f;
            IsCannonMoving = false;
        }
        // FireRate falls 20 ms per second alive from 3000, so 30 s alive gives 2400; once it
        // reaches 200 or less it is no longer recomputed.
        if (FireRate > 200f)
        {
            FireRate = Mathf.Ceil(InitialFireRate - (PlayerController.playercontroller.TimeAlive * 20f));
        }

        CannonX = transform.position.x;
        CannonProximity = CannonX - PlayerController.playercontroller.PlayerPosition.x;

        // Makes the difference its absolute value, e.g. -3 minus -3*2 gives 3.
        if (CannonProximity < 0)
        {
            CannonProximity -= CannonProximity * 2;
        }

        CannonPatience -= Time.deltaTime;

        // The cannon steers itself through the shared input string that the movement branches
        // below read; within 0.1 units neither branch writes it.
        if (CannonX < PlayerController.playercontroller.PlayerPosition.x && CannonProximity > 0.1f )
        {
            Main.main.Input = "right";
        }

        if (CannonX > PlayerController.playercontroller.PlayerPosition.x && CannonProximity > 0.1f)
        {
            Main.main.Input = "left";
        }

        if (CannonProximity < 0.1f)
        {
            CannonXccel = 0.2f;
        }

        // A change of direction resets the acceleration to 0.2; each frame moving one way adds
        // 0.01 until it reaches 8, and each frame's step is CannonXccel times twice the frame
        // time.
        if (Main.main.Input == "left")
        {
            if (CannonDirection != "left")
            {
                CannonXccel = 0.2f;
                CannonDirection = "left";
            }

            IsCannonMoving = true;
            // Past x ±9 the cannon stops moving but its acceleration still grows.
            if (CannonX > -9f)
            {
                transform.Translate(-(CannonXccel * (Time.deltaTime * 2f)), 0f, 0f);
            }
            if (CannonXccel < 8f)
            {
                CannonXccel += 0.01f;
            }
        }

        if (Main.main.Input == "right")
        {
            if (CannonDirection != "right")
            {
                CannonXccel = 0.2f;
                CannonDirection = "right";
            }
            IsCannonMoving = true;
            if (CannonX < 9f)
            {
                transform.Translate(CannonXccel * (Time.deltaTime * 2f), 0f, 0f);
            }

            if (CannonXccel < 8f)
            {
                CannonXccel += 0.01f;
            }
        }
    }
}
