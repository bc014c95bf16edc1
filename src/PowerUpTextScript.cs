/*
 * Shows the name of the active power-up from the collectable spawner's flags, or clears the text
 * when none is active.
 */
using UnityEngine;
using TMPro;

public class PowerUpTextScript : MonoBehaviour
{
    public TextMeshProUGUI PowerUpText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only one message shows; ground value wins over zero gravity, which wins over Pac Man
        // mode.
        if (CollectableSpawnerScript.collectablespawnerscript.isGroundValueActive)
        {
            PowerUpText.text = "Ground Value Active!";
        }

        else if (CollectableSpawnerScript.collectablespawnerscript.isZeroGravityActive)
        {
            PowerUpText.text = "Zero Gravity Active!";
        }

        else if (CollectableSpawnerScript.collectablespawnerscript.isPacManActive)
        {
            PowerUpText.text = "Pac Man Mode Active!";
        }

        else
        {
            PowerUpText.text = "";
        }
    }
}
