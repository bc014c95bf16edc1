/*
 * Controls the player. It keeps health and time alive, gives one point per second survived, and
 * moves the player horizontally with the mouse while alive. A dead player is moved below the play
 * area until RESTART restores health, time and position. Other scripts read this state through the
 * static playercontroller reference, which is set in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class PlayerController : MonoBehaviour
{
    public static PlayerController playercontroller;

    public float PlayerSpeed = 0;
    public float PlayerAcc = 0;
    public float PlayerJumpForce = 0;
    public int PlayerHealth = 0;
    public float TimeAlive = 0;
    public float TimeAlivePointRedeemer = 0;
    public string PlayerDirection = "";
    public Vector3 PlayerPosition = new Vector3();


    // Start is called before the first frame update
    private void Start()
    {
        this.TimeAlive = 0;

        // HeartImagesUIScript, Pin and YouDiedTextScript read health and TimeAlive through this
        // reference.
        playercontroller = this;

        this.PlayerSpeed = 20;
        this.PlayerAcc = 2;
        this.PlayerJumpForce = 5;
        this.PlayerHealth = 3;
    }

    // Update is called once per frame
    private void Update()
    {
        if (Main.main.RESTART == true)
        {
            this.PlayerHealth = 3;
            this.TimeAlive = 0;
            this.TimeAlivePointRedeemer = 0;

            this.transform.position = new Vector3(0, -4.35f, 0);
            this.PlayerPosition = new Vector3(0, -4.35f, 0);

        }

        // Moves a dead player out of view so it can't be hit; the block below then stops following
        // the mouse.
        if (this.PlayerHealth < 1)
        {
            this.transform.position = new Vector3(0, -14.35f, 0);
        }

        if (this.PlayerHealth > 0)
        {
            this.TimeAlive += Time.deltaTime;
            this.TimeAlivePointRedeemer += Time.deltaTime;

            // Resetting to 0 drops any time past one second, so points fall slightly behind real
            // time.
            if (TimeAlivePointRedeemer >= 1 && this.PlayerHealth > 0)
            {
                Main.main.Points += 1;
                TimeAlivePointRedeemer = 0;
            }

            // Maps screen pixels to world x at 96 pixels per unit, so mouse x 960 gives 0; the
            // result is then clamped to ±9.5.
            this.transform.position = new Vector2(Input.mousePosition.x/96f - 10, this.transform.position.y);

            if (this.transform.position.x < -9.5f)
            {
                this.transform.position = new Vector2(-9.5f, this.transform.position.y);
            }

            else if (this.transform.position.x > 9.5f)
            {
                this.transform.position = new Vector2(9.5f, this.transform.position.y);
            }
        }

        this.PlayerPosition = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
    }

    // Detect if colliding with marble
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Matches only an object named exactly "Marble".
        if (collision.gameObject.name == "Marble" && this.PlayerHealth > 0)
        {
            Main.main.Points += 1;
        }
    }
}
