// Stand-in for UnityEngine.ScreenCapture: nothing is rendered here, so a capture is only logged.
namespace UnityEngine
{
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
			Debug.Log("ScreenCapture: would save a screenshot to '" + filename + "'");
		}
	}
}
