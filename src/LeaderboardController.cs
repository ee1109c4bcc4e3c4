/*
 * Fills one leaderboard row from a user profile and a score: rank, score value, name, avatar and,
 * for the signed-in player, a highlighted background. Each row adds one to
 * GameCenterController.counter once its avatar is settled, either at once or when the polling
 * coroutine ends, so the panel can compare that count against its rows. A row whose user or score
 * is null destroys itself instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SocialPlatforms;

public class LeaderboardController : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI rank;
    [SerializeField] TextMeshProUGUI value;
    [SerializeField] TextMeshProUGUI userName;
    [SerializeField] Image icon;
    [SerializeField] Image background;

    [SerializeField] Sprite localUserSprite;

    /// <summary>
    /// Avatar texture kept for the row's lifetime and handed to GarbageManager in OnDestroy.
    /// </summary>
    private Texture2D texture;

    public void SetUser(IUserProfile user, IScore score, bool reSize = false)
    {
        if (user == null || score == null)
        {
            Destroy(gameObject);
            return;
        }

        rank.text = score.rank + ".";
        if (reSize)
        {
            rank.enableAutoSizing = true;
        }
        value.text = score.value.ToString();
        userName.text = user.userName;
        // A texture with an empty name is not shown here; the coroutine handles it instead.
        if (user.image != null && user.image.name != string.Empty)
        {
            texture = user.image;
            icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            GameCenterController.counter++;
        }
        else
        {
            StartCoroutine(GetUserImage(user));
        }

        if (Social.localUser.id == user.id)
        {
            background.sprite = localUserSprite;

            // Raises stored fame to the player's board value when the board is higher, passing the
            // difference after flooring: a value of 150 against a stored Fame of 120 passes 30.
            if (SingletonScriptableObject<DataManager>.Instance.Fame < score.value)
            {
                SingletonScriptableObject<DataManager>.Instance.AddFame(Mathf.FloorToInt(score.value) - SingletonScriptableObject<DataManager>.Instance.Fame);
            }
        }
    }

    /// <summary>
    /// Same as the other overload, except that the signed-in player's row shows the passed
    /// localUserRank instead of the score's own rank.
    /// </summary>
    public void SetUser(IUserProfile user, IScore scoreFriends, int localUserRank, bool reSize = false)
    {
        if (user == null || scoreFriends == null)
        {
            Destroy(gameObject);
            return;
        }

        if (user.id == Social.localUser.id)
        {
            rank.text = localUserRank + ".";
        }
        else
        {
            rank.text = scoreFriends.rank + ".";
        }

        if (reSize)
        {
            rank.enableAutoSizing = true;
        }
        value.text = scoreFriends.value.ToString();
        userName.text = user.userName;
        if (user.image != null && user.image.name != string.Empty)
        {
            texture = user.image;
            icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            GameCenterController.counter++;
        }
        else
        {
            StartCoroutine(GetUserImage(user));
        }

        if (Social.localUser.id == user.id)
        {
            background.sprite = localUserSprite;

            if (SingletonScriptableObject<DataManager>.Instance.Fame < scoreFriends.value)
            {
                SingletonScriptableObject<DataManager>.Instance.AddFame(Mathf.FloorToInt(scoreFriends.value) - SingletonScriptableObject<DataManager>.Instance.Fame);
            }
        }
    }

    /// <summary>
    /// Checks the profile for an image every 0.2 seconds for up to 1.4 seconds, about seven checks,
    /// and stops at the first non-null image. The counter goes up once at the end whether or not an
    /// image arrived.
    /// </summary>
    IEnumerator GetUserImage(IUserProfile user)
    {
        float secondsOfTrying = 1.4f;
        float secondsPerAttempt = 0.2f;
        while (secondsOfTrying > 0)
        {
            if (user.image != null)
            {
                texture = user.image;
                icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                break;
            }

            secondsOfTrying -= secondsPerAttempt;
            yield return new WaitForSeconds(secondsPerAttempt);
        }
        GameCenterController.counter++;
    }

    private void OnDestroy()
    {
        GarbageManager.AddGarbage(texture);
    }
}
