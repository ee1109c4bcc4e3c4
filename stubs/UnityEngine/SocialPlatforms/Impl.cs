// Stand-in for UnityEngine.SocialPlatforms.Impl: the plain user, score, leaderboard and achievement records a platform hands out.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
	public class UserProfile : IUserProfile
	{
		public UserProfile(string id, string userName)
		{
			this.id = id;
			this.userName = userName;
		}

		public string id { get; }
		public string userName { get; }

		// No picture on this machine.
		public Texture2D image
		{
			get { return null; }
		}
	}

	public class LocalUser : UserProfile, ILocalUser
	{
		public LocalUser() : base("local", "Player")
		{
		}

		public bool authenticated { get; internal set; }

		// Signs in at once: there is no account to ask.
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Social: local user '" + userName + "' signed in");
			callback?.Invoke(true);
		}
	}

	public class Score : IScore
	{
		public Score(string userID, long value, int rank)
		{
			this.userID = userID;
			this.value = value;
			this.rank = rank;
		}

		public string userID { get; }
		public long value { get; }
		public int rank { get; }
	}

	public class Achievement : IAchievement
	{
		public Achievement(string id, double percentCompleted)
		{
			this.id = id;
			this.percentCompleted = percentCompleted;
		}

		public string id { get; }
		public double percentCompleted { get; }

		public bool completed
		{
			get { return percentCompleted >= 100; }
		}
	}

	// One entry of the achievement data file.
	public class AchievementDescription : IAchievementDescription
	{
		public string id { get; set; }
		public string title { get; set; }
		public string achievedDescription { get; set; }
		public string unachievedDescription { get; set; }
		public bool hidden { get; set; }
		public int points { get; set; }
	}

	public class Leaderboard : ILeaderboard
	{
		readonly Local platform;

		internal Leaderboard(Local platform)
		{
			this.platform = platform;
		}

		public string id { get; set; }
		public UserScope userScope { get; set; }
		public Range range { get; set; } = new Range(1, 10);
		public TimeScope timeScope { get; set; } = TimeScope.AllTime;
		public IScore localUserScore { get; internal set; }
		public IScore[] scores { get; internal set; } = new IScore[0];
		internal string[] userFilter = new string[0];

		public void SetUserFilter(string[] userIDs)
		{
			userFilter = userIDs;
		}

		/// <summary>
		/// Unity's Leaderboard loads through whatever platform is active at the call; this one
		/// always goes to the Local platform it was built with, even after Social.Active is
		/// replaced.
		/// </summary>
		public void LoadScores(Action<bool> callback)
		{
			platform.LoadScores(this, callback);
		}
	}
}
