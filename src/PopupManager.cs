using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the helper popups: one panel per helper and mode, named "helper_mode", such as
/// "blaster_use", "protector_watch" or "claim_joker".
/// </summary>
public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// What the next rewarded video grants; read by _Admob when the video rewards the player.
    /// </summary>
    public static string rewardFor = "";

    public GameObject[] popups;

    public Button btn_blaster_use;
    public Button btn_joker_use;
    public Button btn_protector_use;

    /// <summary>
    /// The video buttons of the "watch" and "claim" popups.
    /// </summary>
    public Button[] btn_video;

    // what the video of the popup shown grants
    private string offer;

    void Start()
    {
        btn_blaster_use.onClick.AddListener(useBlaster);
        btn_joker_use.onClick.AddListener(useJoker);
        btn_protector_use.onClick.AddListener(useProtector);

        foreach (Button btn in btn_video)
        {
            btn.onClick.AddListener(watchVideo);
        }
    }

    public void resetVisiblity()
    {
        foreach (GameObject popup in popups)
        {
            popup.SetActive(false);
        }
    }

    public void showPopup(string helper, string mode)
    {
        // The use buttons follow the pins on the rotators.
        if (mode == "use")
        {
            spawner().checkOnlinePinsAndSetHelpers();
        }

        // A claim names its helper as the mode.
        offer = helper == "claim" ? mode : helper;

        foreach (GameObject popup in popups)
        {
            if (popup.name == helper + "_" + mode)
            {
                popup.SetActive(true);
            }
        }
    }

    private Spawner spawner()
    {
        return FindObjectOfType(typeof(Spawner)) as Spawner;
    }

    private HelperManager helperManager()
    {
        return FindObjectOfType(typeof(HelperManager)) as HelperManager;
    }

    private void useBlaster()
    {
        if (PlayerPrefs.GetInt("pref_helper_blaster", 0) > 0)
        {
            spawner().setBlaster();
            helperManager().setBlasterPref(-1);
        }
        resetVisiblity();
    }

    private void useJoker()
    {
        if (PlayerPrefs.GetInt("pref_helper_joker", 0) > 0)
        {
            spawner().setJoker();
            helperManager().setJokerPref(-1);
        }
        resetVisiblity();
    }

    private void useProtector()
    {
        // Spawner.protector ignores presses while this is saved as 1.
        PlayerPrefs.SetInt("pref_helper_protector", 1);
        resetVisiblity();
    }

    private void watchVideo()
    {
        rewardFor = offer;
        (FindObjectOfType(typeof(_Admob)) as _Admob).rewardBasedVideo.Show();
        resetVisiblity();
    }
}
