// Stand-in for UnityEngine.SocialPlatforms.Local: a platform on this machine. Its user signs in at once; the user's best
// scores and achievement progress are kept in SocialPlatform.json under Application.persistentDataPath; the achievement
// descriptions come from Achievements.json in the Resources folder (EngineHost.ResourcesRoot).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Each accepted report and each achievement or score load reads the record file afresh, and
	/// accepted reports write it back, so nothing is held between calls. A report keeps the higher
	/// score per board, and the higher progress per achievement capped at 100; achievement ids
	/// missing from the descriptions are refused. Signed out, reports answer false and achievement
	/// or score loads give empty results; leaderboards made here fill themselves through
	/// LoadScores.
	/// </summary>
	public class Local : ISocialPlatform
	{
		// What this machine keeps: the best score per leaderboard, the progress (0-100) per achievement.
		class Record
		{
			public Dictionary<string, long> scores = new Dictionary<string, long>();
			public Dictionary<string, double> achievements = new Dictionary<string, double>();
		}

		internal readonly LocalUser user = new LocalUser();

		public ILocalUser localUser
		{
			get { return user; }
		}

		static string RecordPath
		{
			get { return Path.Combine(Application.persistentDataPath, "SocialPlatform.json"); }
		}

		static Record Load()
		{
			return File.Exists(RecordPath) ? JsonConvert.DeserializeObject<Record>(File.ReadAllText(RecordPath)) : new Record();
		}

		static void Save(Record record)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(RecordPath, JsonConvert.SerializeObject(record, Formatting.Indented));
		}

		internal static AchievementDescription[] Descriptions()
		{
			string path = Path.Combine(EngineHost.ResourcesRoot, "Achievements.json");
			return File.Exists(path) ? JsonConvert.DeserializeObject<AchievementDescription[]>(File.ReadAllText(path)) : new AchievementDescription[0];
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			callback(userIDs.Contains(user.id) ? new IUserProfile[] { user } : new IUserProfile[0]);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated || Descriptions().All(x => x.id != achievementID))
			{
				callback?.Invoke(false);
				return;
			}
			Record record = Load();
			record.achievements.TryGetValue(achievementID, out double old);
			record.achievements[achievementID] = Math.Min(100, Math.Max(old, progress));
			Save(record);
			callback?.Invoke(true);
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			callback(user.authenticated ? Descriptions().ToArray<IAchievementDescription>() : new IAchievementDescription[0]);
		}

		// A progress record for every achievement the data file lists.
		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (!user.authenticated)
			{
				callback(new IAchievement[0]);
				return;
			}
			Record record = Load();
			callback(Descriptions().Select(x =>
			{
				record.achievements.TryGetValue(x.id, out double progress);
				return (IAchievement)new Impl.Achievement(x.id, progress);
			}).ToArray());
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				callback?.Invoke(false);
				return;
			}
			Record record = Load();
			if (!record.scores.TryGetValue(board, out long best) || score > best)
			{
				record.scores[board] = score;
			}
			Save(record);
			callback?.Invoke(true);
		}

		public ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard(this);
		}

		// This machine's player is the board's only entry, so first place when it has a score.
		internal void LoadScores(Leaderboard board, Action<bool> callback)
		{
			IScore mine = null;
			if (user.authenticated && board.id != null && Load().scores.TryGetValue(board.id, out long value))
			{
				mine = new Score(user.id, value, 1);
			}
			bool listed = mine != null && board.range.from <= 1 && board.range.from + board.range.count > 1
				&& (board.userFilter.Length == 0 || board.userFilter.Contains(mine.userID));
			board.localUserScore = mine;
			board.scores = listed ? new[] { mine } : new IScore[0];
			callback?.Invoke(user.authenticated);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Social: would show the achievements UI");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Social: would show the leaderboard UI");
		}
	}
}
