using UnityEngine;

/// <summary>
/// Starts the light fully dark.
/// </summary>
public class BackgroundLightScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Light>().intensity = 0f;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
