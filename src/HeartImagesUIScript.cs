/*
 * Shows or hides a heart icon from the player's health, picked by the object's name: HeartImage1,
 * HeartImage2 and HeartImage3 stay visible while health is at least 1, 2 and 3. An object with any
 * other name keeps the visible state Start gave it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartImagesUIScript : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        this.GetComponent<Image>().enabled = true;
    }

    // Update is called once per frame
    private void Update()
    {
        // With health 2, HeartImage1 and HeartImage2 are shown and HeartImage3 is hidden; at 0 all
        // three are hidden.
        if (this.gameObject.name == "HeartImage1")
        {
            if (PlayerController.playercontroller.PlayerHealth < 1)
            {
                this.GetComponent<Image>().enabled = false;
            }

            else
            {
                this.GetComponent<Image>().enabled = true;
            }
        }

        if (this.gameObject.name == "HeartImage2")
        {
            if (PlayerController.playercontroller.PlayerHealth < 2)
            {
                this.GetComponent<Image>().enabled = false;
            }

            else
            {
                this.GetComponent<Image>().enabled = true;
            }
        }

        if (this.gameObject.name == "HeartImage3")
        {
            if (PlayerController.playercontroller.PlayerHealth < 3)
            {
                this.GetComponent<Image>().enabled = false;
            }

            else
            {
                this.GetComponent<Image>().enabled = true;
            }
        }
    }
}
