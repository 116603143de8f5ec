using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    // The coins of this run, and whether the finish still counts.
    public static int CoinsCollected;
    public static bool theGameIsRunning;

    void Start()
    {
        CoinsCollected = 0;
        theGameIsRunning = true;
        FindFirstObjectByType<AudioManager>().Play("BGMusic");
    }

    public static void PauseBGMusic()
    {
        FindFirstObjectByType<AudioManager>().Pause("BGMusic");
    }
}
