/*
 * Captures a screenshot and hands it with the title to the native share sheet, raising static
 * events around the share.
 */
using System.Collections;
using UnityEngine;
using UnityNativeShareKit;

public class NativeShare : MonoBehaviour
{
    public delegate void OnNativeShare();
    public static OnNativeShare onNativeShare = null;

    public delegate void OnNativeShareValue(string name);
    public static OnNativeShareValue onNativeShareValue;

    public static OnNativeShare onNativeShareInitiate = null;
    public string ScreenshotName = "screenshot.png";
    public string title;
    public string subject;
    public string ShareMessage;
    public string url;

    /// <summary>
    /// Static, so only one share runs at a time across all instances, and Share refuses while it is
    /// set.
    /// </summary>
    private static bool isProcessing;
    private static string titleName;
	public void Share()
	{
		if (!isProcessing)
		{
            titleName = title;
            StartCoroutine(ShareScreenshot());
            if (onNativeShareInitiate != null)
            {
                onNativeShareInitiate();
            }
        }
		else
            MobileDebug.LogWarning("Ya estas compartiendo");
	}

	public IEnumerator ShareScreenshot()
	{
		isProcessing = true;
		// Waiting for the end of the frame lets the frame finish rendering before it is captured.
		yield return new WaitForEndOfFrame();

		string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;
		ScreenCapture.CaptureScreenshot (ScreenshotName); // Save captured image in the device.
        // The screenshot file is written after the call returns, so this wait gives it time to
        // appear at screenShotPath before sharing.
        yield return new WaitForSeconds(1);

        // In the editor nothing is shared, and neither onNativeShare nor onNativeShareValue fires.
        if (!Application.isEditor)
        {
            NativeWrapper.ShareScreenshotAndText(title , screenShotPath,true,"Select App To Share With");
            if (onNativeShare != null)
            {
                onNativeShare();
            }

            if (onNativeShareValue != null)
            {
                onNativeShareValue(titleName);
            }
        }
		isProcessing = false;
	}
}
