using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the green marble count from Main, rewritten every frame.
/// </summary>
public class GreenMarblesCollectedScript : MonoBehaviour
{
    public TextMeshProUGUI GreenMarblesCollectedText;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GreenMarblesCollectedText.text = Convert.ToString(Main.main.GreenMarblesCollected);
    }
}
