// Stand-in for the game's backend client (VelbetixServer): nobody is logged in, so every login call takes its failure
// path and every data call its failure callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelbetixServer
{
	public static class Login
	{
		public static bool isLogged
		{
			get { return false; }
		}

		public static string playFabID
		{
			get { return string.Empty; }
		}

		public static void LinkFacebookAccount(Action onSuccess, Action onFailure)
		{
			Fail("LinkFacebookAccount", onFailure);
		}

		public static void UnlinkDevice(Action onSuccess, Action onFailure = null)
		{
			Fail("UnlinkDevice", onFailure);
		}

		public static void Facebook(Action onSuccess, Action onFailure = null)
		{
			Fail("Facebook", onFailure);
		}

		public static void LinkDeviceAccount(Action onSuccess, Action onFailure = null)
		{
			Fail("LinkDeviceAccount", onFailure);
		}

		internal static void Fail(string call, Action onFailure)
		{
			Debug.Log("VelbetixServer: " + call + " failed: not logged in");
			onFailure?.Invoke();
		}
	}

	public static class Data
	{
		public static class Client
		{
			public static void SetUserData(Dictionary<string, string> data, Action onSuccess = null, Action onFailure = null)
			{
				Login.Fail("SetUserData", onFailure);
			}

			public static void GetUserData(Action<Dictionary<string, UserDataRecord>> onSuccess, Action onFailure)
			{
				Login.Fail("GetUserData", onFailure);
			}

			public static void GetTitlesData(Action<Dictionary<string, string>> onSuccess, Action onFailure)
			{
				Login.Fail("GetTitlesData", onFailure);
			}
		}
	}

	// One stored value of the user's data, with the time it was last written.
	public class UserDataRecord
	{
		public string Value;
		public DateTime LastUpdated;
	}
}
