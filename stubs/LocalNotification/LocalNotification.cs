// Stand-in for the LocalNotification Android plugin: logs the notifications it would schedule or cancel.
using UnityEngine;

public static class LocalNotification
{
	public enum NotificationExecuteMode
	{
		Inexact,
		Exact,
		ExactAndAllowWhileIdle
	}

	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
	{
		Debug.Log("LocalNotification: would show #" + id + " '" + title + "': '" + message + "' after " + delay);
	}

	public static void CancelNotification(int id)
	{
		Debug.Log("LocalNotification: would cancel #" + id);
	}
}
