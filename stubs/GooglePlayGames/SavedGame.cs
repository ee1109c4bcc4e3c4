// Stand-in for GooglePlayGames.BasicApi.SavedGame: the saved-game client, its metadata, update builder and status enums.
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1,
		TimeoutError = -1,
		InternalError = -2,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public enum SelectUIStatus
	{
		SavedGameSelected = 1,
		UserClosedUI = 2,
		InternalError = -1,
		TimeoutError = -2,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged,
		UseMostRecentlySaved
	}

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		TimeSpan TotalTimePlayed { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public TimeSpan? UpdatedPlayedTime { get; private set; }

		public class Builder
		{
			public TimeSpan? mNewPlayedTime;

			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate { UpdatedPlayedTime = mNewPlayedTime };
			}
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void Delete(ISavedGameMetadata metadata);
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
	}

	// The one saved-game slot, kept in SavedGame.json under Application.persistentDataPath.
	class LocalSavedGameClient : ISavedGameClient
	{
		class Slot
		{
			public string filename;
			public TimeSpan playedTime;
			public byte[] data;
		}

		class Metadata : ISavedGameMetadata
		{
			public bool IsOpen { get; set; }
			public string Filename { get; set; }
			public TimeSpan TotalTimePlayed { get; set; }
		}

		readonly LocalUser user;

		public LocalSavedGameClient(LocalUser user)
		{
			this.user = user;
		}

		static string SlotPath
		{
			get { return Path.Combine(Application.persistentDataPath, "SavedGame.json"); }
		}

		// The slot when it holds this file name, else null.
		static Slot Read(string filename)
		{
			Slot slot = File.Exists(SlotPath) ? JsonConvert.DeserializeObject<Slot>(File.ReadAllText(SlotPath)) : null;
			return slot != null && slot.filename == filename ? slot : null;
		}

		// A game never written opens with zero played time.
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
		{
			if (!user.authenticated)
			{
				completedCallback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			// The source and strategy arguments are ignored: one local file is read, so there is
			// never a conflict to resolve, unlike the cloud copies Play Games reconciles.
			Slot slot = Read(filename);
			completedCallback(SavedGameRequestStatus.Success, new Metadata { IsOpen = true, Filename = filename, TotalTimePlayed = slot != null ? slot.playedTime : TimeSpan.Zero });
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (metadata == null || !metadata.IsOpen)
			{
				completedCallback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			Slot slot = Read(metadata.Filename);
			completedCallback(SavedGameRequestStatus.Success, slot != null && slot.data != null ? slot.data : new byte[0]);
		}

		// Writes the slot and closes the opened game, as Play Games does.
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (metadata == null || !metadata.IsOpen)
			{
				callback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			((Metadata)metadata).IsOpen = false;
			Slot slot = new Slot { filename = metadata.Filename, playedTime = updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed, data = updatedBinaryData };
			Directory.CreateDirectory(Application.persistentDataPath);
			// The file holds a single slot, so committing under another name replaces the game
			// saved before, whereas Play Games keeps saved games side by side by name.
			File.WriteAllText(SlotPath, JsonConvert.SerializeObject(slot));
			Debug.Log("PlayGames: saved game '" + slot.filename + "' written (" + (updatedBinaryData == null ? 0 : updatedBinaryData.Length) + " bytes)");
			callback(SavedGameRequestStatus.Success, new Metadata { Filename = slot.filename, TotalTimePlayed = slot.playedTime });
		}

		public void Delete(ISavedGameMetadata metadata)
		{
			if (metadata != null && Read(metadata.Filename) != null)
			{
				File.Delete(SlotPath);
				Debug.Log("PlayGames: saved game '" + metadata.Filename + "' deleted");
			}
		}

		// The picker selects the slot at once; with no slot written, it selects a new game when creating is allowed.
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			// No picker appears here, and maxDisplayedSavedGames and showDeleteSaveUI are ignored,
			// while the Play Games picker lets the player choose a game.
			Debug.Log("PlayGames: would show the saved-game picker '" + uiTitle + "'");
			if (!user.authenticated)
			{
				callback(SelectUIStatus.AuthenticationError, null);
				return;
			}
			Slot slot = File.Exists(SlotPath) ? JsonConvert.DeserializeObject<Slot>(File.ReadAllText(SlotPath)) : null;
			if (slot == null && !showCreateSaveUI)
			{
				callback(SelectUIStatus.UserClosedUI, null);
				return;
			}
			callback(SelectUIStatus.SavedGameSelected, new Metadata { Filename = slot != null ? slot.filename : string.Empty, TotalTimePlayed = slot != null ? slot.playedTime : TimeSpan.Zero });
		}
	}
}
