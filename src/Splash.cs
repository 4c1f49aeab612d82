using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

using System;

public class Splash : MonoBehaviour
{
    [SerializeField]
    private bool loadScene;

    private Colors colors = new Colors();
    private Image uiImage;
    private Canvas parentCanvas;

    [SerializeField]
    private Sprite[] images;

    [SerializeField]
    private bool clickToProceed;

    [SerializeField]
    private float fadeTime;

    [SerializeField]
    private float displayTime;

    [SerializeField]
    private float transparentTime;
    private float img_alpha = 1;
    private string ver_txt;
    private string version = "";

    private Text ver;

    string app_version_name = "";
    string app_version_code = "";
    string app_package_name = "";
    string app_title = "";

    public CanvasScaler c1;

    float screenWidth;
    float screenHeight;

    void Start() {

        screenWidth = Screen.width;
        screenHeight = Screen.height;


        // Screens narrower than 1080 use a 1080x1920 reference; wider ones use their own size,
        // which gives a scale factor of 1.
        if (screenWidth < 1080f)
        {
            screenWidth = 1080f;
            screenHeight = 1920f;
        }


        c1.GetComponent<CanvasScaler>().referenceResolution = new Vector2(screenWidth, screenHeight);
        c1.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // 0 matches width only.
        c1.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;

        // These Android calls work only on an Android player, so they are built for it alone.
#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass buildClass = new AndroidJavaClass("android.os.Build");
        AndroidJavaClass buildVersionClass = new AndroidJavaClass("android.os.Build$VERSION");
        AndroidJavaObject localeClass = new AndroidJavaClass("java.util.Locale").CallStatic<AndroidJavaObject>("getDefault");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        PackageName = currentActivity.Call<string>("getPackageName");
        AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", PackageName, 0);
        AndroidJavaObject appInfo = pm.Call<AndroidJavaObject>("getApplicationInfo", PackageName, 0);
        // versionCode is read as an int and stored as text.
        VersionCode = Convert.ToString(packageInfo.Get<int>("versionCode"));
        VersionName = packageInfo.Get<string>("versionName");
        Title = pm.Call<string>("getApplicationLabel", appInfo);
#endif

        version = VersionName;
        ver_txt = "Ver. " + version + " © 2019 Dradato Games, All rights reserved.";

        parentCanvas = GetComponent<Canvas>();

        if (parentCanvas.worldCamera != Camera.main)
        {
            parentCanvas.worldCamera = Camera.main;
        }

        // Kept across scene loads so the splash can finish fading after LoadScene.
        DontDestroyOnLoad(gameObject);

        uiImage = GetComponentInChildren<Image>();

        uiImage.sprite = images[0];

        StartCoroutine(CycleImages());

    }

    void appInfo()
    {
    }

    public string VersionName
    {
        get { return app_version_name; }
        internal set { app_version_name = value; }
    }

    public string PackageName
    {
        get { return app_package_name; }
        internal set { app_package_name = value; }
    }

    public string VersionCode
    {
        get { return app_version_code; }
        internal set { app_version_code = value; }
    }

    public string Title
    {
        get { return app_title; }
        internal set { app_title = value; }
    }

    void Update()
    {
    }

    private IEnumerator CycleImages()
    {

        // In click-to-proceed mode the coroutine does nothing, so no images show.
        if (!clickToProceed)
        {
                for (int i = 0; i < images.Length; i++)
                {
                    uiImage.sprite = images[i];

                    uiImage.color = new Color(uiImage.color.r, uiImage.color.g, uiImage.color.b, 0);

                    yield return new WaitForSeconds(transparentTime);

                    float alpha = 0;

                    while (alpha < img_alpha)
                {
                        uiImage.color = new Color(uiImage.color.r, uiImage.color.g, uiImage.color.b, alpha);
                        yield return null;
                        // Alpha rises by frame time over fadeTime; with fadeTime 0.5 it goes 0 to
                        // 1 in about half a second.
                        alpha += Time.deltaTime / fadeTime;
                }
                    // The version text is shown only on a splash that does not load the next
                    // scene.
                    if(!loadScene)
                    {
                    ver = parentCanvas.transform.GetComponentInChildren<Text>();
                    ver.text = ver_txt;
                }
                    yield return new WaitForSeconds(displayTime);

                    alpha = img_alpha;

                    while (alpha > 0)
                    {
                        uiImage.color = new Color(uiImage.color.r, uiImage.color.g, uiImage.color.b, alpha);
                        yield return null;
                        alpha -= Time.deltaTime / fadeTime;
                    }

                }

                if (loadScene)
                {
                    // Loads the scene at build index 1 after the last image fades out.
                    SceneManager.LoadScene(1);
                }
                uiImage.enabled = false;
            
        }
    }
}
