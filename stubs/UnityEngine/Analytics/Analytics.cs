// Stand-in for UnityEngine.Analytics.Analytics: a custom event is logged with its data.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(x => x.Key + "=" + x.Value)) + "}");
		}
	}
}
