using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the blue marble count from Main, rewritten every frame.
/// </summary>
public class BlueMarblesCollectedScript : MonoBehaviour
{
    public TextMeshProUGUI BlueMarblesCollectedText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        BlueMarblesCollectedText.text = Convert.ToString(Main.main.BlueMarblesCollected);
    }
}
