using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the plain marble count from Main, rewritten every frame.
/// </summary>
public class DefaultMarblesCollectedScript : MonoBehaviour
{
    public TextMeshProUGUI DefaultMarblesCollectedText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        DefaultMarblesCollectedText.text = Convert.ToString(Main.main.DefaultMarblesCollected);
    }
}
