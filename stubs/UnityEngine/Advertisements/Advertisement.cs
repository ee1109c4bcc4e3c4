// Stand-in for UnityEngine.Advertisements (Unity Ads): a placement is always ready and a shown video plays to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement: video '" + placementId + "' played to the end");
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
