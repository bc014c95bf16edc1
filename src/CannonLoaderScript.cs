/*
 * Spawns a marble once the last shot's cooldown has run for at least 250 ms, and keeps a sideways
 * launch velocity that follows the cannon's direction and acceleration. MarbleScript reads
 * CannonVelocityInfluence when it fires, then clears CannonLoaded so the next marble can load.
 */
using UnityEngine;

public class CannonLoaderScript : MonoBehaviour
{
    [SerializeField]
    public GameObject MarblePrefab;

    public static CannonLoaderScript cannonloaderscript;
    public bool CannonLoaded;
    public float CannonVelocityInfluence;

    void Start()
    {
        cannonloaderscript = this;
        CannonLoaded = false;
        CannonVelocityInfluence = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Main.main.RESTART)
        {
            cannonloaderscript = this;
            CannonLoaded = false;
            CannonVelocityInfluence = 0;
        }

        // CannonLoaded stops a marble from spawning every frame; it stays true until MarbleScript
        // launches the marble and restarts the cooldown.
        if (!CannonLoaded && CannonScript.cannonscript.CannonCooldown.ElapsedMilliseconds >= 250)
        {
            Instantiate(MarblePrefab, new Vector2(0f, 0f), Quaternion.identity);
            CannonLoaded = true;
        }

        if (CannonScript.cannonscript.CannonDirection == "left")
        {
            // Moving left gives a negative x velocity, e.g. CannonXccel 2 gives -3.
            CannonVelocityInfluence = -(CannonScript.cannonscript.CannonXccel * 1.5f);
        }

        else if (CannonScript.cannonscript.CannonDirection == "right")
        {
            CannonVelocityInfluence = CannonScript.cannonscript.CannonXccel * 1.5f;
        }

        else
        {
            CannonVelocityInfluence = 0;
        }
    }
}
