/*
 * Captures the screen to a PNG in the temp cache folder and opens the native share sheet with that
 * file and preset text.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class Share : MonoBehaviour
{
    public void takeScreenShotAndShare()
    {
        // 스크린샷 찍어서 저장
        StartCoroutine(TakeSSAndShare());
    }
    private IEnumerator TakeSSAndShare()
    {
        // ReadPixels needs the finished frame, so capture waits for the end of the frame.
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        string filePath = Path.Combine(Application.temporaryCachePath, "yuka_share.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);

        // Sharing starts only after the file is fully written above.
        new NativeShare().AddFile(filePath)
            .SetSubject("My Yuka score").SetText("Can you beat my score?")
            .Share();
    }
}
