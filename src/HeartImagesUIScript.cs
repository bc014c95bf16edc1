using UnityEngine;

/// <summary>
/// Each heart image, chosen by object name, is shown while health is at least its number:
/// HeartImage2 needs 2 or more. Other names are left alone.
/// </summary>
public class HeartImagesUIScript : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        this.gameObject.SetActive(true);
    }

    // Update is called once per frame
    private void Update()
    {
        if (this.gameObject.name == "HeartImage1")
        {
            if (PlayerController.playercontroller.PlayerHealth < 1)
            {
                this.gameObject.SetActive(false);
            }

            else
            {
                this.gameObject.SetActive(true);
            }
        }

        if (this.gameObject.name == "HeartImage2")
        {
            if (PlayerController.playercontroller.PlayerHealth < 2)
            {
                this.gameObject.SetActive(false);
            }

            else
            {
                this.gameObject.SetActive(true);
            }
        }

        if (this.gameObject.name == "HeartImage3")
        {
            if (PlayerController.playercontroller.PlayerHealth < 3)
            {
                this.gameObject.SetActive(false);
            }

            else
            {
                this.gameObject.SetActive(true);
            }
        }
    }
}
