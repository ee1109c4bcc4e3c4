using System;
using System.Linq;
using System.Text;
using GooglePlayGames;
using Facebook.Unity;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class GPG_CloudSaveSystem
{
    private static GPG_CloudSaveSystem _instance;
    private string saveString = string.Empty;

    public static GPG_CloudSaveSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GPG_CloudSaveSystem();
            }
            return _instance;
        }
    }

    private static string m_saveName = "Medieval_Clicker";

    private bool Authenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }

    private bool m_saving;

    /// <summary>
    /// Process the cloud data with the provided method.
    /// </summary>
    /// <param name="cloudData">Cloud data.</param>
    private void ProcessCloudData(byte[] cloudData)
    {
        if (cloudData == null || cloudData.Length == 0)
        {
            MobileDebug.Log("No data saved to the cloud yet...");
            return;
        }
        // The slot holds the game's save; it replaces the local one and the game reloads from it.
        MergeWith(FromBytes(cloudData));
        PlayerPrefs.SetString(typeof(GameDataC).ToString(), saveString);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Loads from cloud.
    /// </summary>
    public void LoadFromCloud()
    {
        if (Authenticated)
        {
            MobileDebug.Log("Loading progress from the cloud... filename: " + m_saveName);
            // Both load and save open the same slot; this flag tells SavedGameOpened whether to
            // read the data or prepare a write.
            m_saving = false;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {
            MobileDebug.Log("Not authenticated! when preparing to load from cloud!");
        }
    }

    /// <summary>
    /// Saves to cloud.
    /// </summary>
    public void SaveToCloud()
    {
        if (Authenticated)
        {
            MobileDebug.Log("Saving progress to the cloud... filename: " + m_saveName);
            m_saving = true;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {
            MobileDebug.Log("Not authenticated when preparing to save to cloud!");
        }
    }

    private bool firstSave = true;
    private byte[] gameDataBytes;
    private ISavedGameMetadata metaDataGame;
    private SavedGameMetadataUpdate updatedMetadata;

    /// <summary>
    /// Callback methods for open save game
    /// </summary>
    /// <param name="status">Status.</param>
    /// <param name="game">Game.</param>
    private void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {

        // On a failed open the callback returns without any log, and metaDataGame keeps whatever
        // the previous open stored.
        if (Instance == null || status != SavedGameRequestStatus.Success || game == null)
        {
            return;
        }

        // A save that has never been written reports zero played time, so zero here marks a first
        // save.
        if (game.TotalTimePlayed.TotalSeconds > 0)
        {
            firstSave = false;
        }
        else
        {
            firstSave = true;
        }


        if (status == SavedGameRequestStatus.Success)
        {
            metaDataGame = game;

            // A save prepares the metadata here, then commits the game's current save with it.
            if (m_saving)
            {

                var updateForMetaData = new SavedGameMetadataUpdate.Builder();
                int localPhase = GlobalManager.Instance.phase;
                int localLvl = GlobalManager.Instance.evolution.lvl;
                MobileDebug.Log("Cuando preparo el metadata tengo prestigio " + localLvl + " fase " + localPhase);
                // The played time carries progress rather than real time: hours hold the level and
                // minutes hold the phase. Level 3, phase 12 gives 3h 12m. TimeSpan carries minutes
                // of 60 or more into hours, so a phase of 60 or more would not read back as the
                // same pair.
                updateForMetaData.mNewPlayedTime = new TimeSpan(localLvl, localPhase, 0);
                MobileDebug.Log("y le añado el tiempo al metadata prestigio " + (int)updateForMetaData.mNewPlayedTime.Value.TotalHours + " fase " + updateForMetaData.mNewPlayedTime.Value.Minutes);

                updatedMetadata = updateForMetaData.Build();
                DataManager.SaveAllUserData();
                MergeWith(PlayerPrefs.GetString(typeof(GameDataC).ToString()));
                FinalSave(ToBytes());
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(metaDataGame, SavedGameLoaded);
            }
        }
        else
        {
            MobileDebug.Log("Error opening game: " + status + " o la partida es nula");
        }
    }

    public bool AreWeInAFurtherPhase()
    {
        int localPhase = GlobalManager.Instance.phase;
        int localLvl = GlobalManager.Instance.evolution.lvl;
        TimeSpan localTS = new TimeSpan(localLvl, localPhase, 0);
        if (metaDataGame != null)
        {
            // Compares the (level, phase) pair as one duration, so a higher level always wins
            // whatever the phase. Returns false while nothing has been opened yet.
            if (localTS.Subtract(metaDataGame.TotalTimePlayed).TotalSeconds > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Opens the slot and reads hours back as the level and minutes as the phase.
    /// </summary>
    public void GetCloudGameInfo(ref int prestige, ref int phase)
    {
        if (!OpenSlot())
            return;
        phase = metaDataGame.TotalTimePlayed.Minutes;
        prestige = (int)metaDataGame.TotalTimePlayed.TotalHours;
    }

    /// <summary>
    /// Depends on SaveToCloud having opened the slot and built updatedMetadata; the open is
    /// asynchronous, so this must run after its callback.
    /// </summary>
    public void FinalSave(byte[] bytes)
    {
        gameDataBytes = bytes;
        ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(metaDataGame, updatedMetadata, gameDataBytes, SavedGameWritten);
    }

    /// <summary>
    /// Opens the slot and deletes the save it holds.
    /// </summary>
    public void DeleteGame()
    {
        if (OpenSlot())
            ((PlayGamesPlatform)Social.Active).SavedGame.Delete(metaDataGame);
    }

    /// <summary>
    /// Keeps a successful open's metadata for the calls that read or delete the slot; false when the open fails.
    /// </summary>
    private bool OpenSlot()
    {
        bool opened = false;
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) =>
        {
            opened = status == SavedGameRequestStatus.Success;
            if (opened)
                metaDataGame = game;
        });
        return opened;
    }

    /// <summary>
    /// Handles read operation for saved game.
    /// </summary>
    /// <param name="status">Status.</param>
    /// <param name="data">Data.</param>
    private void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            ProcessCloudData(data);
        }
        else
        {
            Debug.LogWarning("Error reading game: " + status);
        }
    }

    /// <summary>
    /// Handles write operation for the saved game.
    /// </summary>
    /// <param name="status">Status.</param>
    /// <param name="game">Game.</param>
    private void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        switch (status)
        {
            case SavedGameRequestStatus.Success:
                {
                    MobileDebug.Log("FINAL SAVE SUCCESS");
                    break;
                }
            case SavedGameRequestStatus.TimeoutError:
                {
                    MobileDebug.Log("FINAL SAVE TIME OUT ERROR");
                    break;
                }
            case SavedGameRequestStatus.InternalError:
                {
                    MobileDebug.Log("FINAL SAVE INTERNAL ERROR");
                    break;
                }
            case SavedGameRequestStatus.AuthenticationError:
                {
                    MobileDebug.Log("FINAL SAVE AUTHENTICATION ERROR");
                    break;
                }
            case SavedGameRequestStatus.BadInputError:
                {
                    MobileDebug.Log("FINAL SAVE BAD INPUT ERROR");
                    break;
                }
        }
    }

    /// <summary>
    /// Merges the with new save info
    /// </summary>
    /// <param name="other">Other.</param>
    private void MergeWith(string other)
    {
        // An empty string keeps the current saveString instead of overwriting it.
        if (other != string.Empty)
        {
            saveString = other;
        }
        else
        {
            Debug.Log("Loaded save string doesn't have any content");
        }
    }

    /// <summary>
    /// Serializes a string value to a byte array
    /// </summary>
    /// <returns>The bytes.</returns>
    private byte[] ToBytes()
    {
        return Encoding.UTF8.GetBytes(saveString);
    }

    /// <summary>
    /// Deserializes a byte array to a string
    /// </summary>
    /// <returns>The bytes.</returns>
    /// <param name="bytes">Bytes.</param>
    private string FromBytes(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    public void showUI()
    {
        ShowSaveSystemUI(Social.localUser, (status, game) =>
        {
        });
    }
    private void ShowSaveSystemUI(ILocalUser user, Action<SelectUIStatus, ISavedGameMetadata> callback)
    {
        uint maxNumToDisplay = 3;
        bool allowCreateNew = true;
        bool allowDelete = true;
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
        if (savedGame != null)
        {
            savedGame.ShowSelectSavedGameUI(user.userName + "'s saves",
                maxNumToDisplay,
                allowCreateNew,
                allowDelete,
                (status, saveGame) =>
                {
                    if (status != SelectUIStatus.SavedGameSelected)
                    {
                        // A cancel or an error leaves the picker closed without calling back,
                        // so the callback only ever sees a selected game.
                        return;
                    }

                    if (callback != null)
                    {
                        callback(status, saveGame);
                    }
                });
        }
        else
        {
            Debug.LogError("Save Game client is null...");
        }
    }
}
