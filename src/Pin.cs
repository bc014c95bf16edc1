/*
 * Drives one pin: at Start a weighted random draw picks its type, color and tag, and each frame it
 * scrolls sideways along its row and is destroyed past the edge. Non-default pins briefly grow
 * after a marble leaves contact with them. While Main.main.RESTART is set, every pin is forced
 * back to a white default pin. Spawn rate and speed come from Main.main.PinSpeed, and the type
 * weights come from Main.main.Points and the player's TimeAlive.
 */
using UnityEngine;
using System.Diagnostics;

public class Pin : MonoBehaviour
{
    private int TimesHit = 0;

    private float PinScale = 0.4f;

    /// <summary>
    /// Times the grow effect; it is started on marble exit and reset once 100 ms have passed.
    /// </summary>
    private Stopwatch ScaleTimer = new Stopwatch();

    public bool isSpeedChangeAllowed1 = true;

    public bool isSpeedChangeAllowed2 = false;

    private Vector3 PinFixedLocation = new Vector3();

    private string PinType = "";

    private int DefaultPinWeight = 0;

    private int RedPinWeight = 0;

    private int GreenPinWeight = 0;

    private int BluePinWeight = 0;

    private int RandomWeightInt = 0;

    private int MaxWeight = 0;

    private float ScaleX = 0;

    private float ScaleY = 0;

    private Vector2 CollidedMarbleVelocity = new Vector2();

    private bool Inflate = false;

    private bool Die = false;

    // Start is called before the first frame update
    private void Start()
    {
        SetPinType();
    }

    // Update is called once per frame
    private void Update()
    {
        // Runs on every frame the flag stays set, so the pin's tag and color are overwritten for
        // that whole time.
        if (Main.main.RESTART == true)
        {
            TimesHit = 0;
            this.Inflate = false;
            this.Die = false;
            this.transform.localScale = new Vector3(PinScale, PinScale);
            this.PinType = "DefaultPin";
            this.GetComponent<SpriteRenderer>().color = Color.white;
            this.gameObject.tag = "DefaultPin";
        }

        // Inflate animation based on bouncing marble
        if (ScaleTimer.IsRunning == true && ScaleTimer.ElapsedMilliseconds < 100)
        {
                ScaleX = this.transform.localScale.x;
                ScaleY = this.transform.localScale.y;

                ScaleX += 1f * Time.deltaTime;
                ScaleY += 1f * Time.deltaTime;

                this.transform.localScale = new Vector3(ScaleX, ScaleY);
        }

        else if (ScaleTimer.ElapsedMilliseconds >= 100)
        {
            // Snaps back to the base size; Reset stops the timer and zeroes it, so neither branch
            // runs until the next marble exit.
            this.transform.localScale = new Vector3(PinScale, PinScale);
            ScaleTimer.Reset();
        }
        

        // Rows at y 2 and y 0 move right and the row at y 1 moves left, at PinSpeed/10 units per
        // second, so PinSpeed 10 gives 1 unit per second.
        if (this.transform.position.y > 1.5 || this.transform.position.y < 0.5f)
        {
            this.transform.Translate(Main.main.PinSpeed / 10 * Time.deltaTime, 0f, 0f);

            if (this.transform.position.x >= 11f)
            {
                Object.Destroy(this.gameObject);
            }
        }

        else
        {
            this.transform.Translate(- (Main.main.PinSpeed / 10) * Time.deltaTime, 0f, 0f);

            if (this.transform.position.x <= -10.5f)
            {
                Object.Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Builds weights for each type and maps a random integer onto their ranges in the order
    /// default, red, green, blue.
    /// </summary>
    private void SetPinType()
    {
        this.DefaultPinWeight = 60;

        if (PlayerController.playercontroller.TimeAlive > 10)
        {
            // Points 25 gives Ceiling(2.5) = 3.
            this.BluePinWeight = (int)System.Math.Ceiling(Main.main.Points / 10f);

            if (Main.main.BlueIntroduced == false)
            {
                // Until a blue pin has appeared, this huge weight makes the next pin blue almost
                // every time; the introduced flag then drops it back to the score-based weight.
                this.BluePinWeight = 999999;
            }
        }

        else
        {
            this.BluePinWeight = 0;
        }

        if (PlayerController.playercontroller.TimeAlive > 20)
        {
            this.GreenPinWeight = (int)System.Math.Ceiling(Main.main.Points / 10f);

            if (Main.main.GreenIntroduced == false)
            {
                this.GreenPinWeight = 999999;
            }
        }

        else
        {
            this.GreenPinWeight = 0;
        }


        if (PlayerController.playercontroller.TimeAlive > 30)
        {
            this.RedPinWeight = 1 + (int)System.Math.Ceiling(Main.main.Points / 5f);

            // Caps the weight at 500, which is reached once Points passes 2495.
            if (RedPinWeight > 500)
            {
                RedPinWeight = 500;
            }

            if (Main.main.RedIntroduced == false)
            {
                this.RedPinWeight = 999999;
            }
        }

        else
        {
            this.RedPinWeight = 0;
        }

        this.MaxWeight = DefaultPinWeight + RedPinWeight + GreenPinWeight + BluePinWeight;
        // The upper bound is exclusive, so the value runs from 0 to MaxWeight - 1; when only the
        // default weight of 60 is set, every pin is default.
        this.RandomWeightInt = Random.Range(0, MaxWeight);

        // With default 60, red 3, green 2 and blue 2, values 0–59 are default, 60–62 red, 63–64
        // green and 65–66 blue.
        if (RandomWeightInt < DefaultPinWeight)
        {
            this.PinType = "DefaultPin";
            this.GetComponent<SpriteRenderer>().color = Color.white;
            this.gameObject.tag = "DefaultPin";
        }

        else if (RandomWeightInt >= DefaultPinWeight && RandomWeightInt < RedPinWeight + DefaultPinWeight)
        {
            this.PinType = "RedPin";
            this.GetComponent<SpriteRenderer>().color = Color.red;
            this.gameObject.tag = "RedPin";
            Main.main.RedIntroduced = true;
        }

        else if (RandomWeightInt >= RedPinWeight + DefaultPinWeight && RandomWeightInt < GreenPinWeight + RedPinWeight + DefaultPinWeight)
        {
            this.PinType = "GreenPin";
            this.GetComponent<SpriteRenderer>().color = Color.green;
            this.gameObject.tag = "GreenPin";
            Main.main.GreenIntroduced = true;
        }

        else
        {
            this.PinType = "BluePin";
            this.GetComponent<SpriteRenderer>().color = Color.blue;
            this.gameObject.tag = "BluePin";
            Main.main.BlueIntroduced = true;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.name == "Marble(Clone)")
        {

        }
    }

    //https://docs.unity3d.com/ScriptReference/Collision.html
    void OnCollisionExit2D(Collision2D collision)
    {
        // Matches only objects named exactly "Marble(Clone)", which is the name of an instantiated
        // prefab called Marble.
        if (collision.gameObject.name == "Marble(Clone)")
        {
            if (this.gameObject.tag != "DefaultPin")
            {
                ScaleTimer.Start();
                Inflate = true;
            }
        }
    }
}
