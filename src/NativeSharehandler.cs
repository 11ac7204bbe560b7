using AlneZo;
using System.Collections;
using System.IO;
using UnityEngine;

public class NativeSharehandler : Singleton<NativeSharehandler>
{
    public Texture2D CapturedScreenshot { get; private set; }

    /// <summary>
    /// Built once when the object wakes, so every capture reuses this name.
    /// </summary>
    private string ScreenshotName;

    private void Awake()
    {
        ScreenshotName = "IQ_" + Time.time + ".png";
    }

    public void CaptureScreenShot()
    {
        StartCoroutine(CRCaptureScreenshot());
    }

    IEnumerator CRCaptureScreenshot()
    {
        // Waits until the frame has finished rendering before the camera renders into the
        // temporary texture.
        yield return new WaitForEndOfFrame();

        RenderTexture tempRT = RenderTexture.GetTemporary(Screen.width, Screen.height);
        Camera.main.targetTexture = tempRT;
        Camera.main.Render();
        yield return null;
        Camera.main.targetTexture = null;
        yield return null;

        RenderTexture.active = tempRT;                      // Activate rendered screen
        // Created at the first capture and again when the screen size changes, else reused.
        if(CapturedScreenshot == null || CapturedScreenshot.width != tempRT.width || CapturedScreenshot.height != tempRT.height)
        {
            CapturedScreenshot = new Texture2D(tempRT.width, tempRT.height, TextureFormat.RGB24, false);
        }
        CapturedScreenshot.ReadPixels(new Rect(0, 0, tempRT.width, tempRT.height), 0, 0);
        CapturedScreenshot.Apply();
        RenderTexture.active = null;                      // Deactivate temporary render texture
        RenderTexture.ReleaseTemporary(tempRT);           // Release temporary render texture

        byte[] bytes = CapturedScreenshot.EncodeToPNG();
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, ScreenshotName), bytes);
    }

    public void Share()
    {
        MobileNativeShare.ShareTexture2D(CapturedScreenshot, ScreenshotName, PhoenixGameInfoModel.ShareMessage, string.Empty);
    }
}
