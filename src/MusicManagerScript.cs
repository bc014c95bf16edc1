/*
 * Crossfades three music tracks as the score grows. The easy track fades in from silence at start;
 * at 100 points it fades out while the medium track fades in; at 500 points the medium track hands
 * over to the hard track. Each fade moves volume by VolumeChangeRate per second toward MaxVolume
 * or zero. The Triggered flags mark a fade in progress, and the TriggeredTriggered flags make each
 * score threshold fire once. All tracks stop when player health drops below 1, and a restart
 * resets flags and volumes so the easy track starts again.
 */
using UnityEngine;



public class MusicManagerScript : MonoBehaviour
{
    [SerializeField]
    private float MaxVolume;
    [SerializeField]
    private float VolumeChangeRate;


    public GameObject EasySong;
    public GameObject MediumSong;
    public GameObject HardSong;

    public bool EasyTriggered;
    public bool MediumTriggered;
    public bool MediumTriggeredTriggered;
    public bool HardTriggered;
    public bool HardTriggeredTriggered;

    public float EasyVolume;
    public float MediumVolume;
    public float HardVolume;

    // Start is called before the first frame update
    void Start()
    {
        EasyTriggered = true;
        MediumTriggered = false;
        MediumTriggeredTriggered = false;
        HardTriggered = false;

        EasySong.GetComponent<AudioSource>().volume = 0f;
        MediumSong.GetComponent<AudioSource>().volume = 0f;
        HardSong.GetComponent<AudioSource>().volume = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // The fade blocks below call Play again while their flag is still set, so a track whose
        // fade is in progress restarts in the same frame.
        if (PlayerController.playercontroller.PlayerHealth < 1)
        {
            EasySong.GetComponent<AudioSource>().Stop();
            MediumSong.GetComponent<AudioSource>().Stop();
            HardSong.GetComponent<AudioSource>().Stop();
        }

        if (Main.main.RESTART)
        {
            EasyTriggered = true;
            MediumTriggered = false;
            MediumTriggeredTriggered = false;
            HardTriggered = false;
            HardTriggeredTriggered = false;

            EasySong.GetComponent<AudioSource>().volume = 0f;
            MediumSong.GetComponent<AudioSource>().volume = 0f;
            HardSong.GetComponent<AudioSource>().volume = 0f;

            EasySong.GetComponent<AudioSource>().Stop();
            MediumSong.GetComponent<AudioSource>().Stop();
            HardSong.GetComponent<AudioSource>().Stop();
        }

        // Copies the three volumes to public fields each frame; the fade logic below reads the
        // audio sources directly, not these copies.
        EasyVolume = EasySong.GetComponent<AudioSource>().volume;
        MediumVolume = MediumSong.GetComponent<AudioSource>().volume;
        HardVolume = HardSong.GetComponent<AudioSource>().volume;

        if (EasyTriggered)
        {
            // Play and a zero volume come first, so each fade starts from silence and begins
            // rising the next frame.
            if (!EasySong.GetComponent<AudioSource>().isPlaying)
            {
                EasySong.GetComponent<AudioSource>().Play();
                EasySong.GetComponent<AudioSource>().volume = 0f;
                Debug.Log("1" + EasySong.GetComponent<AudioSource>().volume);
            }

            else if (EasySong.GetComponent<AudioSource>().volume < MaxVolume)
            {
                // Example: with VolumeChangeRate 0.5 and MaxVolume 1 the fade-in takes about two
                // seconds; the else branch then sets MaxVolume exactly and ends the fade.
                EasySong.GetComponent<AudioSource>().volume += VolumeChangeRate * Time.deltaTime;
                Debug.Log("2" + EasySong.GetComponent<AudioSource>().volume);
            }

            else
            {
                EasySong.GetComponent<AudioSource>().volume = MaxVolume;
                EasyTriggered = false;
                Debug.Log("3" + EasySong.GetComponent<AudioSource>().volume);
            }
        }


        // The second flag latches, so this threshold starts the crossfade once even though Points
        // stays at 100 or more.
        if (Main.main.Points >= 100 && !MediumTriggeredTriggered)
        {
            MediumTriggered = true;
            MediumTriggeredTriggered = true;
        }    
        
        if (MediumTriggered)
        {
            // Fade-out and fade-in run in the same frames; whichever side finishes first sets both
            // final volumes and clears the flag, ending both.
            if (EasySong.GetComponent<AudioSource>().volume != 0f)
            {
                EasySong.GetComponent<AudioSource>().volume -= VolumeChangeRate * Time.deltaTime;
            }

            else
            {
                EasySong.GetComponent<AudioSource>().volume = 0f;
                MediumSong.GetComponent<AudioSource>().volume = MaxVolume;
                MediumTriggered = false;
            }

            if (!MediumSong.GetComponent<AudioSource>().isPlaying)
            {
                MediumSong.GetComponent<AudioSource>().Play();
                MediumSong.GetComponent<AudioSource>().volume = 0f;
            }

            else if (MediumSong.GetComponent<AudioSource>().volume < MaxVolume)
            {
                MediumSong.GetComponent<AudioSource>().volume += VolumeChangeRate * Time.deltaTime;
            }

            else
            {
                EasySong.GetComponent<AudioSource>().volume = 0f;
                MediumSong.GetComponent<AudioSource>().volume = MaxVolume;
                MediumTriggered = false;
            }
        }


        if (Main.main.Points >= 500 && !HardTriggeredTriggered)
        {
            HardTriggered = true;
            HardTriggeredTriggered = true;
        }

        // Repeats the medium handover one level up, fading medium out and hard in by the same
        // rules.
        if (HardTriggered)
        {
            if (MediumSong.GetComponent<AudioSource>().volume != 0f)
            {
                MediumSong.GetComponent<AudioSource>().volume -= VolumeChangeRate * Time.deltaTime;
            }

            else
            {
                MediumSong.GetComponent<AudioSource>().volume = 0f;
                HardSong.GetComponent<AudioSource>().volume = MaxVolume;
                HardTriggered = false;
            }

            if (!HardSong.GetComponent<AudioSource>().isPlaying)
            {
                HardSong.GetComponent<AudioSource>().Play();
                HardSong.GetComponent<AudioSource>().volume = 0f;
            }

            else if (HardSong.GetComponent<AudioSource>().volume < MaxVolume)
            {
                HardSong.GetComponent<AudioSource>().volume += VolumeChangeRate * Time.deltaTime;
            }

            else
            {
                MediumSong.GetComponent<AudioSource>().volume = 0f;
                HardSong.GetComponent<AudioSource>().volume = MaxVolume;
                HardTriggered = false;
            }
        }
    }
}
