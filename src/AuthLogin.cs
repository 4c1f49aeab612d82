/*
 * Seeds helper counts in PlayerPrefs on first run, then brings up Firebase and signs the player
 * in. Once dependencies check out, a player with no current user is signed in anonymously and a
 * User record is written under Users/<id>; either way checkUser then stores the id locally and,
 * while request_sign_in is 1, tries Google Play Games sign-in and reports the saved best score. A
 * failed Play Games sign-in sets that pref to 0, so later launches skip the attempt.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine.SocialPlatforms.GameCenter;
using Firebase.Unity.Editor;

public class AuthLogin : MonoBehaviour {
    private bool firebase_init = false;

    private FirebaseAuth auth;
    private  DatabaseReference reference;

    /// <summary>
    /// Copied from the pref in Start; 1 means checkUser goes on to checkLogin.
    /// </summary>
    private int request_sign_in = 1;


    /// <summary>
    /// Read in Start with -1 meaning no stored value; on first run the field keeps -1 while only
    /// the pref is seeded.
    /// </summary>
    public int pref_helper_blaster;
    public int pref_helper_joker;
    public int pref_helper_protector;


    private void Start()
    {
        request_sign_in = PlayerPrefs.GetInt("request_sign_in", 1);

        // helper pref
        pref_helper_blaster = PlayerPrefs.GetInt("pref_helper_blaster", -1);
        pref_helper_joker = PlayerPrefs.GetInt("pref_helper_joker", -1);
        pref_helper_protector = PlayerPrefs.GetInt("pref_helper_protector", -1);

        // init helper pref
        if (pref_helper_blaster == -1)
            PlayerPrefs.SetInt("pref_helper_blaster", 3);
        if (pref_helper_protector == -1)
            PlayerPrefs.SetInt("pref_helper_protector", 0);
        if (pref_helper_joker == -1)
            PlayerPrefs.SetInt("pref_helper_joker", 3);


        getAuth();
    }


    private void getAuth()
    {

        // The continuation runs on the main thread, where the Unity APIs called from it are safe.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWithOnMainThread(task =>
        {
            var dependencyStatus = task.Result;
            // Any other status leaves reference and auth unset, so none of the sign-in steps below
            // run.
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                firebase_init = true;
                FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR_FIREBASE_PROJECT.firebaseio.com/");

                reference = FirebaseDatabase.DefaultInstance.RootReference;
                auth = FirebaseAuth.DefaultInstance;
                Functions.DebugLog("Firebase", "OK");



                // A session restored from an earlier run skips the anonymous sign-in and the
                // record write.
                if (auth.CurrentUser == null)
                { 
                    saveUser();
                }
                else
                {
                    checkUser();
                }
                
            }
            else
            {
                firebase_init = false;
                Functions.DebugLog("Firebase", ("dependencyStatus:" + dependencyStatus));


                UnityEngine.Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));

                
            
            }
        });

    }

    private void saveUser()
    {
        auth.SignInAnonymouslyAsync().ContinueWithOnMainThread(task => {
            if (task.IsCanceled)
            {
                Functions.DebugLog("Firebase", "SignInAnonymouslyAsync was canceled.");
                // Returning here ends the flow: checkUser is not called, so no id is stored this
                // session.
                return;
            }
            if (task.IsFaulted)
            {
                Functions.DebugLog("Firebase", "SignInAnonymouslyAsync encountered an error: " + task.Exception);
                return;
            }

            
       
            Firebase.Auth.FirebaseUser newUser = task.Result;
            string json = JsonUtility.ToJson(new User(newUser.DisplayName,newUser.UserId, 0, DateTime.Now + ""));

            // The write is not awaited; checkUser runs right after, whether or not the write
            // succeeds.
            reference.Child("Users").Child(newUser.UserId).SetRawJsonValueAsync(json);

            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "user_save", "count");

            checkUser();
        });
    }

    private void checkUser()
    {
        UnityEngine.Debug.LogFormat("User signed in successfully: {0} ({1})",
                auth.CurrentUser.DisplayName, auth.CurrentUser.UserId);

        PlayerPrefs.SetString("user_id", auth.CurrentUser.UserId);
        // Both keys hold the user id; the display name is not stored.
        PlayerPrefs.SetString("name", auth.CurrentUser.UserId);

        Functions.DebugLog("Firebase", "User signed in successfully:" + auth.CurrentUser.DisplayName + ":" + auth.CurrentUser.UserId);

        if (request_sign_in == 1)
        {
            checkLogin();
        }
        
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "user_check", "count");

    }

    private void checkLogin()
    {
        PlayGamesPlatform.Activate();
        // authenticate user:
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Functions.DebugLog("SignIn", "Welcome : " + Social.localUser.userName);
                LogScoreInGameService(PlayerPrefs.GetInt("best_score" , 0),"YOUR_LEADERBOARD_ID");
            }
            else
            {
                Functions.DebugLog("SignIn", "Authentication failed.");
                // Only the stored pref changes; the field keeps its value until the next Start
                // reads it.
                PlayerPrefs.SetInt("request_sign_in", 0);
            }
        });

    }

    /// <summary>
    /// Static, so other scripts can submit scores; when the player is not authenticated with Play
    /// Games it only logs and submits nothing.
    /// </summary>
    public static void LogScoreInGameService(int score, string leaderBoard)
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            Functions.DebugLog("Leaderboard","-Authentication failed."+score+":"+ leaderBoard);
          
        }
        else
        {
            // submit score:
            PlayGamesPlatform.Instance.ReportScore(score, leaderBoard, (bool success) =>
            {
                if (success)
                {
                    Functions.DebugLog("Leaderboard","-Sum:"+ score+" :success");
                }
                else
                {
                    Functions.DebugLog("Leaderboard", "-Sum:" + score + " :failed");
                }
            });
        }
    }
}
