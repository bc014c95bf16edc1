/*
 * Shows a death message with the score while the player's health is below 1. A left click while it
 * is shown starts a restart: health returns to 3, the message hides and Main.main.RESTART is set.
 */
using UnityEngine;
using TMPro;

public class YouDiedTextScript : MonoBehaviour
{
    public TextMeshProUGUI YouDiedText;
    private float WaitToRestartTimer;

    // Start is called before the first frame update
    void Start()
    {
        WaitToRestartTimer = 0;
        YouDiedText.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerController.playercontroller.PlayerHealth < 1)
        {
            YouDiedText.gameObject.SetActive(true);
            WaitToRestartTimer += Time.deltaTime;
            YouDiedText.text = "You died. You scored " + Main.main.Points.ToString() + " points! Click anywhere to restart.";
        }

        // RESTART stays true until this script's next Update clears it in the branch below, so
        // other scripts see it for about one frame.
        if (Input.GetKeyDown(KeyCode.Mouse0) == true && Main.main.RESTART == false && YouDiedText.gameObject.active == true)
        {
            WaitToRestartTimer = 0;
            PlayerController.playercontroller.PlayerHealth = 3;
            YouDiedText.gameObject.SetActive(false);
            Main.main.RESTART = true;
        }

        else if (Main.main.RESTART == true)
        {
            Main.main.RESTART = false;
        }
    }
}
