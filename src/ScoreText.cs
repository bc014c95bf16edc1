using System;
using TMPro;
using UnityEngine;

public class ScoreText : MonoBehaviour
{
    public TextMeshProUGUI PointsText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Points are shown raw each frame, without a label.
        PointsText.text = Convert.ToString(Main.main.Points);
    }
}
