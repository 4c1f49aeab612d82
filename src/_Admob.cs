using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

/// <summary>
/// Owns the banner, the interstitial and the rewarded video; each full-screen ad is requested again
/// after it closes so one is ready for the next show.
/// </summary>
public class _Admob : MonoBehaviour
{
    private BannerView bannerView;

    private string appId = "ca-app-pub-0000000000000000~0000000000";
    private string adUnitId = "ca-app-pub-0000000000000000/0000000001";
    private string adInterstitialId = "ca-app-pub-0000000000000000/0000000002";
    
    public InterstitialAd interstitial;

    private string adRewardedId = "ca-app-pub-0000000000000000/0000000003";

    public RewardBasedVideoAd rewardBasedVideo;

    void Start()
    {
        // Must run before any ad object is created or loaded below.
        MobileAds.Initialize(appId);
        // Start normally runs once, so this only matters if interstitial was assigned from outside
        // before Start.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }
        this.interstitial = new InterstitialAd(adInterstitialId);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

        // Both ad objects must be created and have their handlers attached before these calls, or
        // the first load events would be missed.
        this.RequestBanner();
        this.RequestInterstitial();
        this.RequestRewardBasedVideo();
       
    }

    /// <summary>
    /// The rewarded video is shared by every scene load, so its handlers go with this object, as
    /// does the banner.
    /// </summary>
    void OnDestroy()
    {
        this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
        this.bannerView.Destroy();
    }

    /// <summary>
    /// Scales the banner height tiers by density buckets of 160 dpi. For example, at 480 dpi the
    /// factor is 3, so a 1920 px screen, at most 720*3 = 2160, gets 50*3 = 150. At a dpi below 80
    /// the factor rounds to 0, so every screen lands in the first tier and the result is 0.
    /// </summary>
    private int CalculateBannerHeight()
    {
        if (Screen.height <= 400 * Mathf.RoundToInt(Screen.dpi / 160))
        {
            return 32 * Mathf.RoundToInt(Screen.dpi / 160);
        }
        else if (Screen.height <= 720 * Mathf.RoundToInt(Screen.dpi / 160))
        {
            return 50 * Mathf.RoundToInt(Screen.dpi / 160);
        }
        else
        {
            return 90 * Mathf.RoundToInt(Screen.dpi / 160);
        }
    }
    /// <summary>
    /// The same builder setup is written out again in RequestInterstitial, so a change to the test
    /// devices has to be made in both places.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
             .AddTestDevice("SIMULATOR")
             .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();
    }


    private void RequestInterstitial()
    {



        AdRequest request = new AdRequest.Builder()
           .AddTestDevice("SIMULATOR")
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
           .Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    /// <summary>
    /// The unit id is passed here at load time because the shared video object is not bound to a
    /// single unit.
    /// </summary>
    private void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adRewardedId);
    }

    private void RequestBanner()
    {

        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is clicked.
        this.bannerView.OnAdOpening += this.HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        this.bannerView.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.bannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;


        // Load the banner with the request.
        this.bannerView.LoadAd(this.CreateAdRequest());
        // Show is called straight after LoadAd, without waiting for OnAdLoaded.
        this.bannerView.Show();
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Functions.DebugLog("Admob", "HandleAdLoaded event received");

    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Functions.DebugLog("Admob", "HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        Functions.DebugLog("Admob", "HandleAdOpened event received");

    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        Functions.DebugLog("Admob", "HandleAdClosed event received");
     
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        Functions.DebugLog("Admob", "HandleAdLeavingApplication event received");

    }



    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");
        Functions.DebugLog("Admob", "HandleInterstitialLoaded event received");

    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);

        Functions.DebugLog("Admob",
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
        Functions.DebugLog("Admob", "HandleInterstitialOpened event received");

    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");

        Functions.DebugLog("Admob", "HandleInterstitialClosed event received");
        // An interstitial can only be shown once, so a fresh one is loaded as soon as it closes.
        this.RequestInterstitial();

    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {

        MonoBehaviour.print("HandleInterstitialLeftApplication event received");

        Functions.DebugLog("Admob","HandleInterstitialLeftApplication event received");

    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");

        Functions.DebugLog("Admob",
                 "HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "+ args.Message);

        Functions.DebugLog("Admob",
                "HandleRewardBasedVideoFailedToLoad event received with message: "
                + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
        Functions.DebugLog("Admob",
               "HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
        Functions.DebugLog("Admob",
                "HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        Functions.DebugLog("Admob",
                "HandleRewardBasedVideoClosed event received");
        // The rewarded video is loaded again on close so the next reward button has an ad ready.
        this.RequestRewardBasedVideo();
    }

    /// <summary>
    /// The reward amount is only logged. What is granted depends on PopupManager.rewardFor, which
    /// must be set before the video is shown. Any value not listed below grants nothing.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {

        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

        Functions.DebugLog("Admob",
                "HandleRewardBasedVideoRewarded event received for "
                            + amount.ToString() + " " + type);


        // Returns null if no HelperManager is in the scene, and the calls below would then throw.
        HelperManager hm = FindObjectOfType(typeof(HelperManager)) as HelperManager;
        string helper = PopupManager.rewardFor;
        switch (helper)
        {
            case "blaster":
                hm.setBlasterPref(1);
                break;
            case "protector":
               
                // The protector reward starts a timer instead of adding to a stored count.
                hm.startTimer();
                break;
            case "joker":
                 hm.setJokerPref(1);
                break;
            case "blasterx3":
                hm.setBlasterPref(3);
                break;
            case "jokerx3":
                hm.setJokerPref(3);
                break;
        }

    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");

        Functions.DebugLog("Admob",
                "HandleRewardBasedVideoLeftApplication event received");
    }

}
