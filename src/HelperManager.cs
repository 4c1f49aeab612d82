using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the saved helper counts and runs the protector's time.
/// </summary>
public class HelperManager : MonoBehaviour
{
    /// <summary>
    /// True while a protector earned from a video is running.
    /// </summary>
    public static bool protectorActive = false;

    [SerializeField]
    private float protectorTime = 30f;

    public void setBlasterPref(int n)
    {
        PlayerPrefs.SetInt("pref_helper_blaster", PlayerPrefs.GetInt("pref_helper_blaster", 0) + n);
    }

    public void setJokerPref(int n)
    {
        PlayerPrefs.SetInt("pref_helper_joker", PlayerPrefs.GetInt("pref_helper_joker", 0) + n);
    }

    public void startTimer()
    {
        StartCoroutine(protectorTimer());
    }

    private IEnumerator protectorTimer()
    {
        protectorActive = true;
        yield return new WaitForSeconds(protectorTime);
        protectorActive = false;
    }
}
