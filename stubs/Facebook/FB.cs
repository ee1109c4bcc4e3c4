// Stand-in for the Facebook SDK (Facebook.Unity): initialises, but nobody is logged in, so login, Graph API calls,
// app requests and shares answer results with an error; app events are logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	// A result carrying an error, its raw text the error as Facebook's JSON gives it.
	class ErrorResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public ErrorResult(string error)
		{
			Error = error;
			RawResult = "{\"error\":{\"message\":\"" + error + "\"}}";
		}

		public string Error { get; }
		public string RawResult { get; }
	}

	public class AccessToken
	{
		// Null: nobody is logged in.
		public static AccessToken CurrentAccessToken { get; }

		public IEnumerable<string> Permissions { get; }
	}

	public static class AppEventName
	{
		public const string AchievedLevel = "fb_mobile_level_achieved";
	}

	public static class AppEventParameterName
	{
		public const string Level = "fb_level";
	}

	public static class FB
	{
		const string NotLoggedIn = "Not logged in to Facebook";

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			// This is always false here, while the SDK reports true after a successful login.
			get { return false; }
		}

		public static string AppId
		{
			// This is always empty here, while the SDK gives the app id from its settings.
			get { return string.Empty; }
		}

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			Debug.Log("FB: initialised");
			onInitComplete?.Invoke();
		}

		public static void ActivateApp()
		{
			Debug.Log("FB: app activated");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Debug.Log("FB: login refused");
			// This answers at once with an error and shows no dialog, while the SDK opens the
			// Facebook login.
			callback?.Invoke(new ErrorResult("Facebook login refused"));
		}

		public static void LogOut()
		{
			Debug.Log("FB: logged out");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			Debug.Log("FB: " + method + " " + query + " refused: " + NotLoggedIn);
			callback?.Invoke(new ErrorResult(NotLoggedIn));
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Debug.Log("FB: app request '" + message + "' refused: " + NotLoggedIn);
			callback?.Invoke(new ErrorResult(NotLoggedIn));
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("FB: share of " + contentURL + " refused: " + NotLoggedIn);
			callback?.Invoke(new ErrorResult(NotLoggedIn));
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("FB: event " + logEvent + " " + valueToSum + " {" + (parameters == null ? "" : string.Join(", ", parameters.Select(x => x.Key + "=" + x.Value))) + "}");
		}
	}
}
