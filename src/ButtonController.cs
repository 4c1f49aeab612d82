/*
 * Wires the game-over buttons for restart, share, rate and leaderboard, each logging an analytics
 * event. Restart calls resetGameOver on the scene's Controller before InitGame on its Spawner. The
 * leaderboard button shows the board when Play Games is signed in, and otherwise starts one
 * sign-in and ignores further clicks until that sign-in answers.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.Events;
using Firebase.Analytics;


public class ButtonController : MonoBehaviour
{

    public Button restartButton;
    public Button shareButton;
    public Button rateButton;
    public Button leaderboardButton;

    private Share share;

    /// <summary>
    /// True from the start of an Authenticate call until its callback runs, on success or failure.
    /// </summary>
    private bool mWaitingForAuth = false;
    void Start()
    {
        restartButton.onClick.AddListener(restartLevel);
        shareButton.onClick.AddListener(shareIt);
        rateButton.onClick.AddListener(rate);
        leaderboardButton.onClick.AddListener(leaderBoard);
    }

    private void restartLevel()
    {
        Controller c = FindObjectOfType(typeof(Controller)) as Controller;
        c.resetGameOver();

        Spawner s = FindObjectOfType(typeof(Spawner)) as Spawner;
        s.InitGame();

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "game_restart", "count");

    }

    private void shareIt()
    {
        // Looks the object up by name on each click; with no object named ShareManager,
        // GameObject.Find returns null and the GetComponent call throws.
        share = GameObject.Find("ShareManager").GetComponent<Share>();
        share.takeScreenShotAndShare();
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "share", "count");
    }

    //리뷰
    private void rate()
    {
        Application.OpenURL("market://details?id=com.example.app");
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "rate", "count");
    }

    private void leaderBoard()
    {
        // Runs on every click, before the pending-sign-in check.
        PlayGamesPlatform.Activate();
        if (mWaitingForAuth)
        {
            return;
        }
        if (Social.localUser.authenticated)
        {
            Functions.DebugLog("SignIn","Signed");
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "leaderboard", "count");
        }
        else
        {
            Functions.DebugLog("SignIn", "Not Signed");
            mWaitingForAuth = true;
            // authenticate user:
            Social.localUser.Authenticate((bool success) =>
            {
                // Cleared first so a failed sign-in lets the next click try again.
                mWaitingForAuth = false;
                if (success)
                {
                    Functions.DebugLog("SignIn", "Welcome : " + Social.localUser.userName);
                    PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                }
                else
                {
                    Functions.DebugLog("SignIn","Authentication failed.");
                }
            });

            
        }

    }
}
