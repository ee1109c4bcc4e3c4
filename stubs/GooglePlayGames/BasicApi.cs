// Stand-in for GooglePlayGames.BasicApi: client configuration, achievement and leaderboard records and enums the game names.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

		public bool EnableSavedGames { get; private set; }

		/// <summary>
		/// This builder keeps only the saved-games switch, while the plugin's builder also offers
		/// options such as RequestEmail.
		/// </summary>
		public class Builder
		{
			bool savedGames;

			public Builder EnableSavedGames()
			{
				savedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
			}
		}
	}

	public class Achievement
	{
		public string Id { get; set; }
		public string UnlockedImageUrl { get; set; }
	}

	public class LeaderboardScoreData
	{
		public string Id { get; internal set; }
		public IScore PlayerScore { get; internal set; }
		public IScore[] Scores { get; internal set; }
	}

	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered = 2
	}

	public enum LeaderboardCollection
	{
		Public = 1,
		Social = 2
	}

	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly = 2,
		AllTime = 3
	}

	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}
