// Stand-in for UnityNativeShareKit.NativeWrapper: there is no share sheet here, so a share is logged.
using UnityEngine;

namespace UnityNativeShareKit
{
	public static class NativeWrapper
	{
		public static void ShareScreenshotAndText(string text, string screenshotPath, bool showShareDialogBox, string shareDialogBoxText)
		{
			Debug.Log("NativeShare: would share '" + text + "' with " + screenshotPath);
		}
	}
}
