/*
 * Runs one power-up pickup that takes one of three types at random, drifts right at 2 units per
 * second, and is removed at x 11, on restart, or while any power-up is active. An unchanged, green
 * or blue marble that hits it sets the matching flag and a 10 second timer in
 * CollectableSpawnerScript, which runs the effect; red-tagged marbles just destroy it.
 */
using UnityEngine;

public class CollectableScript : MonoBehaviour
{
    string CollectableType;
    int CollectableTypePicker;
    float ScaleTimer;
    float ScaleX;
    float ScaleY;
    // Start is called before the first frame update
    void Start()
    {
        ScaleTimer = 0f;
        // Integer Random.Range leaves out the upper bound, so this gives 1, 2 or 3, one per type
        // with equal odds.
        CollectableTypePicker = Random.Range(1, 4);
        if (CollectableTypePicker == 1)
        {
            CollectableType = "GroundValue";
            gameObject.tag = "GroundValue";
            GetComponent<SpriteRenderer>().color = Color.red;
        }

        else if (CollectableTypePicker == 2)
        {
            CollectableType = "ZeroGravity";
            gameObject.tag = "ZeroGravity";
            GetComponent<SpriteRenderer>().color = Color.blue;
        }

        else
        {
            CollectableType = "PacMan";
            gameObject.tag = "PacMan";
            GetComponent<SpriteRenderer>().color = Color.yellow;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Main.main.RESTART)
        {
            Destroy(gameObject);
        }
        ScaleTimer += Time.deltaTime;

        // A flag set by the collision handler below also makes this check destroy the pickup on
        // the next frame.
        if ((CollectableSpawnerScript.collectablespawnerscript.isGroundValueActive || CollectableSpawnerScript.collectablespawnerscript.isZeroGravityActive) || CollectableSpawnerScript.collectablespawnerscript.isPacManActive)
        {
            Destroy(gameObject);
        }


        transform.Translate(2f * Time.deltaTime, 0f, 0f);

        if (transform.position.x >= 11f)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "RedMarble" || collision.gameObject.tag == "RedGreenMarble" || collision.gameObject.tag == "RedBlueMarble")
        {
            Destroy(gameObject);
        }

        else if (collision.gameObject.tag == "DefaultMarble" || collision.gameObject.tag == "GreenMarble" || collision.gameObject.tag == "BlueMarble")
        {
            if (CollectableType == "GroundValue")
            {
                CollectableSpawnerScript.collectablespawnerscript.isGroundValueActive = true;
                CollectableSpawnerScript.collectablespawnerscript.GroundValueTimer = 10f;
            }

            else if (CollectableType == "ZeroGravity")
            {
                CollectableSpawnerScript.collectablespawnerscript.isZeroGravityActive = true;
                CollectableSpawnerScript.collectablespawnerscript.ZeroGravityTimer = 10f;
            }
            else
            {
                CollectableSpawnerScript.collectablespawnerscript.isPacManActive = true;
                CollectableSpawnerScript.collectablespawnerscript.PacManTimer = 10f;
            }

            // The grow step runs only for a hit within the first 0.1 s of the pickup's life, and
            // the active-flag check in Update then removes it; any later hit destroys it at once.
            if (ScaleTimer < 0.1f)
            {
                ScaleX = transform.localScale.x;
                ScaleY = transform.localScale.y;
                
                ScaleX += 1f * Time.deltaTime;
                ScaleY += 1f * Time.deltaTime;
                transform.localScale = new Vector3(ScaleX, ScaleY);
            }

            else if (ScaleTimer >= 0.1f)
            {
                Destroy(gameObject);
            }
        }
    }
}
