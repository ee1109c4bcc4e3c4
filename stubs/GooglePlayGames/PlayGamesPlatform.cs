// Stand-in for GooglePlayGames.PlayGamesPlatform: the local social platform plus the Play Games calls the game makes.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled;

		readonly PlayGamesClientConfiguration configuration;
		readonly ISavedGameClient savedGame;

		PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			this.configuration = configuration;
			savedGame = new LocalSavedGameClient(user);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
				{
					InitializeInstance(PlayGamesClientConfiguration.DefaultConfiguration);
				}
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform(configuration);
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		// Null unless the configuration enabled saved games.
		public ISavedGameClient SavedGame
		{
			get { return configuration.EnableSavedGames ? savedGame : null; }
		}

		public void SignOut()
		{
			user.authenticated = false;
			Debug.Log("PlayGames: signed out");
		}

		// Null for an id the achievement data file does not list. No images here, so the URL is empty.
		public BasicApi.Achievement GetAchievement(string achievementId)
		{
			return Array.Exists(Descriptions(), x => x.id == achievementId) ? new BasicApi.Achievement { Id = achievementId, UnlockedImageUrl = string.Empty } : null;
		}

		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			ILeaderboard board = CreateLeaderboard();
			board.id = leaderboardId;
			board.range = new UnityEngine.SocialPlatforms.Range(1, rowCount);
			board.LoadScores(success => callback(new LeaderboardScoreData { Id = leaderboardId, PlayerScore = board.localUserScore, Scores = board.scores }));
		}
	}
}
