/*
 * Controls one marble from loading to removal. It sits as a static body at height 3, following
 * CannonX, until the cannon cooldown reaches FireRate. Then it becomes dynamic and falls at 4
 * units per second with the cannon's sideways velocity. Its tag holds its colour state, and pin
 * hits move it between six states that set colour, scale and mass. Touching the player scores or
 * costs health depending on state; touching the ground scores only during the ground-value
 * power-up. It is destroyed on restart, outside the play bounds, on the player or on the ground.
 */
using UnityEngine;

public class MarbleScript : MonoBehaviour
{
    public PhysicsMaterial2D Ball;

    /// <summary>
    /// Each marble's Start writes this, so it points to the newest marble.
    /// </summary>
    public static MarbleScript marblescript;
    float MarbleX;
    float MarbleY;
    float MarbleXccel;
    string MarbleDirection;
    float MarbleRandomTranslate;
    Vector2 MarbleShootLocation;
    Vector2 MarbleVelocity;
    bool HaveIBeenLaunched;
    // Start is called before the first frame update
    void Start()
    {
        HaveIBeenLaunched = false;
        gameObject.tag = "DefaultMarble";
        GetComponent<SpriteRenderer>().color = Color.white;
        transform.localScale = new Vector3(0.18f, 0.18f);
        GetComponent<Rigidbody2D>().mass = 1f;
        transform.position = new Vector2(CannonScript.cannonscript.CannonX, 3f);
        GetComponent<Rigidbody2D>().rotation = 0f;
        transform.rotation = Quaternion.identity;
        // A static body is not moved by physics, so the marble stays under the cannon until
        // launch.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        marblescript = this;
        MarbleXccel = 0.2f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Main.main.RESTART)
        {
            Destroy(gameObject);
        }
        MarbleVelocity = GetComponent<Rigidbody2D>().velocity;
        MarbleX = transform.position.x;
        MarbleY = transform.position.y;

        if (!HaveIBeenLaunched)
        {
            transform.position = new Vector2(CannonScript.cannonscript.CannonX, 3f);
        }

        // A marble outside x ±10.11 or y -7.72 to 5.72 is removed, whether launched or not.
        if (MarbleX < -10.11f || MarbleX > 10.11f || MarbleY < -7.72f || MarbleY > 5.72f)
        {
            Destroy(gameObject);
        }

        // Launching resets the cannon's patience, and clearing CannonLoaded lets
        // CannonLoaderScript spawn the next marble 250 ms after the Restart below. The new marble
        // then fires once the stopwatch reaches FireRate ms, 3000 at the start.
        if (CannonScript.cannonscript.CannonCooldown.ElapsedMilliseconds >= CannonScript.cannonscript.FireRate && !HaveIBeenLaunched)
        {
            HaveIBeenLaunched = true;
            CannonScript.cannonscript.CannonPatience = CannonScript.cannonscript.CannonMaxPatience;
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            GetComponent<Rigidbody2D>().simulated = true;
            // The sideways part is CannonXccel times 1.5, signed by direction, so a cannon moving
            // right with acceleration 4 throws the marble at (6, -4).
            GetComponent<Rigidbody2D>().velocity = new Vector2(CannonLoaderScript.cannonloaderscript.CannonVelocityInfluence, -4f);
            CannonLoaderScript.cannonloaderscript.CannonLoaded = false;
            CannonScript.cannonscript.CannonCooldown.Restart();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only one state branch runs per collision, and a pin has one tag, so a hit changes the
        // marble's state at most once; the Ground check after this chain runs for every state.
        if (gameObject.tag == "DefaultMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                // A caught marble scores 2 when plain and 6 when green or blue. Red states cost 1
                // health, or all health when red-blue; while the PacMan power-up is active they
                // instead score 2 or 6.
                Main.main.Points += 2;
                Main.main.DefaultMarblesCollected += 1;
                
                Destroy(gameObject);
            }

            if (collision.gameObject.tag == "DefaultPin")
            {

            }

            if (collision.gameObject.tag == "RedPin")
            {
                gameObject.tag = "RedMarble";
                GetComponent<SpriteRenderer>().color = Color.red;

            }

            if (collision.gameObject.tag == "GreenPin")
            {
                gameObject.tag = "GreenMarble";
                GetComponent<SpriteRenderer>().color = Color.green;
                // Green marbles are two-thirds the size and mass of a plain one; blue marbles are
                // double.
                transform.localScale = new Vector3(0.12f, 0.12f);
                GetComponent<Rigidbody2D>().mass = 0.667f;
            }

            if (collision.gameObject.tag == "BluePin")
            {
                gameObject.tag = "BlueMarble";
                GetComponent<SpriteRenderer>().color = Color.blue;
                transform.localScale = new Vector3(0.36f, 0.36f);
                GetComponent<Rigidbody2D>().mass = 2f;
            }
        }

        else if (gameObject.tag == "RedMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                if (CollectableSpawnerScript.collectablespawnerscript.isPacManActive)
                {
                    Main.main.Points += 2;
                }
                else
                {
                    PlayerController.playercontroller.PlayerHealth -= 1;
                }
                Destroy(gameObject);
            }

            if (collision.gameObject.tag == "DefaultPin")
            {

            }

            if (collision.gameObject.tag == "RedPin")
            {

            }

            if (collision.gameObject.tag == "GreenPin")
            {
                // Red-green keeps the red colour but takes green's size and mass, so colour alone
                // does not show which red state a marble is in.
                gameObject.tag = "RedGreenMarble";
                transform.localScale = new Vector3(0.12f, 0.12f);
                GetComponent<Rigidbody2D>().mass = 0.667f;
            }

            if (collision.gameObject.tag == "BluePin")
            {
                gameObject.tag = "RedBlueMarble";
                transform.localScale = new Vector3(0.36f, 0.36f);
                GetComponent<Rigidbody2D>().mass = 2f;
            }
        }

        else if (gameObject.tag == "GreenMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                Main.main.Points += 6;
                Main.main.GreenMarblesCollected += 1;
                
                Destroy(gameObject);
            }

            if (collision.gameObject.tag == "DefaultPin")
            {

            }

            if (collision.gameObject.tag == "RedPin")
            {
                gameObject.tag = "RedGreenMarble";
                GetComponent<SpriteRenderer>().color = Color.red;
            }

            if (collision.gameObject.tag == "GreenPin")
            {

            }

            if (collision.gameObject.tag == "BluePin")
            {
                // Green and blue cancel out: a green marble hitting a blue pin, or a blue one
                // hitting a green pin, goes back to the plain white state.
                gameObject.tag = "DefaultMarble";
                GetComponent<SpriteRenderer>().color = Color.white;
                transform.localScale = new Vector3(0.18f, 0.18f);
                GetComponent<Rigidbody2D>().mass = 1f;
            }
        }

        else if (gameObject.tag == "BlueMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                Main.main.Points += 6;
                Main.main.BlueMarblesCollected += 1;
                Destroy(gameObject);
            }

            if (collision.gameObject.tag == "DefaultPin")
            {

            }

            if (collision.gameObject.tag == "RedPin")
            {
                // These scale and mass writes repeat the blue values the marble already has.
                GetComponent<SpriteRenderer>().color = Color.red;
                gameObject.tag = "RedBlueMarble";
                transform.localScale = new Vector3(0.36f, 0.36f);
                GetComponent<Rigidbody2D>().mass = 2f;
            }

            if (collision.gameObject.tag == "GreenPin")
            {
                gameObject.tag = "DefaultMarble";
                GetComponent<SpriteRenderer>().color = Color.white;
                transform.localScale = new Vector3(0.18f, 0.18f);
                GetComponent<Rigidbody2D>().mass = 1f;
            }

            if (collision.gameObject.tag == "BluePin")
            {

            }
        }

        else if (gameObject.tag == "RedGreenMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                if (CollectableSpawnerScript.collectablespawnerscript.isPacManActive)
                {
                    Main.main.Points += 6;
                }
                else
                {
                    PlayerController.playercontroller.PlayerHealth -= 1;
                }
                Destroy(gameObject);
            }

            if (collision.gameObject.tag == "DefaultPin")
            {

            }

            if (collision.gameObject.tag == "RedPin")
            {

            }

            if (collision.gameObject.tag == "GreenPin")
            {

            }

            if (collision.gameObject.tag == "BluePin")
            {
                // A blue pin undoes the green in red-green, and a green pin undoes the blue in
                // red-blue, leaving plain red at default size and mass.
                gameObject.tag = "RedMarble";
                GetComponent<SpriteRenderer>().color = Color.red;
                transform.localScale = new Vector3(0.18f, 0.18f);
                GetComponent<Rigidbody2D>().mass = 1f;
            }
        }

        else if (gameObject.tag == "RedBlueMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                if (CollectableSpawnerScript.collectablespawnerscript.isPacManActive)
                {
                    Main.main.Points += 6;
                }
                else
                {
                    // Red-blue is the only state that empties health at once instead of taking 1.
                    PlayerController.playercontroller.PlayerHealth = 0;
                }
                Destroy(gameObject);
            }

            if (collision.gameObject.tag == "DefaultPin")
            {

            }

            if (collision.gameObject.tag == "RedPin")
            {

            }

            if (collision.gameObject.tag == "GreenPin")
            {
                gameObject.tag = "RedMarble";
                transform.localScale = new Vector3(0.18f, 0.18f);
                GetComponent<Rigidbody2D>().mass = 1f;
            }

            if (collision.gameObject.tag == "BluePin")
            {

            }
        }

        if (collision.gameObject.name == "Ground")
        {
            // With ground value active, a plain marble landing scores 3 and a green or blue one 6;
            // red states score nothing, and every marble that touches the ground is removed.
            if (CollectableSpawnerScript.collectablespawnerscript.isGroundValueActive)
            {
                if (gameObject.tag == "DefaultMarble")
                {
                    Main.main.Points += 3;
                }

                else if (gameObject.tag == "GreenMarble" || gameObject.tag == "BlueMarble")
                {
                    Main.main.Points += 6;
                }
            }

            Destroy(gameObject);
        }
    }

}
