/*
 * Wraps the Facebook SDK in a singleton asset: initialization, login, sharing, friend lists, app
 * requests and app events. Awake resets the state. Start subscribes to the data manager's load and
 * save events, so the list of already handled user ids is kept as user data and the gems reward
 * comes from title data. Graph calls parse the raw JSON in their SDK callbacks and hand the
 * results to the caller's callback. A login result starts a fixed chain of server account-linking
 * calls that ends in Reload.
 */
using Facebook.Unity;
using Facebook.MiniJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "FacebookManager", menuName = "ScriptableObjects/Managers/FacebookManager")]
public class FacebookManager : SingletonScriptableObject<FacebookManager>
{
    /// <summary>
    /// Shape stored through the data manager; ids mirrors userdIdsGotten.
    /// </summary>
    [Serializable]
    private class UserData
    {
        public string[] ids;
    }

    /// <summary>
    /// Shape of the title data; gemsReward keeps 15 from its field initializer.
    /// </summary>
    [Serializable]
    private class TitleData
    {
        public int gemsReward = 15;
    }

    /// <summary>
    /// Replaced by each GetFriends response and emptied by ResetData.
    /// </summary>
    public FacebookUser[] appUsers { get; private set; }
    /// <summary>
    /// Starts at 10 from ResetData and changes only when title data loads as a non-null object.
    /// </summary>
    public int gemsReward { get; private set; }

    /// <summary>
    /// Ids for which isUserAvailable returns false; LoadData restores them and SaveData writes
    /// them.
    /// </summary>
    private List<string> userdIdsGotten = new List<string>();

    public override void Awake()
    {
        ResetData();
    }

    public override void Start()
    {
        // The handlers hang on the data manager's events, so loading and saving run whenever those
        // events are raised, not when this asset chooses.
        DataManager.onLoadUserData += LoadData;
        DataManager.onSaveUserData += SaveData;
        DataManager.onLoadTitleData += LoadTitleData;
    }

    private void SaveData()
    {
        UserData data = new UserData()
        {
            ids = userdIdsGotten.ToArray()
        };
        DataManager.SaveUserData(data);
    }

    private void LoadData()
    {
        DataManager.LoadUserData<UserData>((UserData data) =>
        {
            // A null payload or a null ids array leaves the current list as it is; otherwise the
            // list is replaced, not merged.
            if(data == null)
            {
                return;
            }

            if (data.ids != null)
            {
                userdIdsGotten = new List<string>(data.ids);
            }
        });
    }

    private void ResetData()
    {
        appUsers = new FacebookUser[0];
        userdIdsGotten.Clear();
        gemsReward = 10;
    }

    private void LoadTitleData()
    {
        DataManager.LoadTitleData<TitleData>((TitleData data) =>
        {
            if (data == null)
            {
                return;
            }
            gemsReward = data.gemsReward;
        });
    }

    /// <summary>
    /// The empty setter ignores writes, so the value always reads the SDK state.
    /// </summary>
    public bool isInitialized
    {
        get { return FB.IsInitialized; }
        private set { }
    }

    public void Init(Action callback)
    {

        // When the SDK is already initialized, only ActivateApp runs before callback is invoked.
        if (isInitialized)
        {
            FB.ActivateApp();
            callback.Invoke();
            return;
        }

        // Unlike the already-initialized path, this callback runs without calling ActivateApp.
        FB.Init(delegate
        {
            callback.Invoke();
        });
    }

    public bool isLogged
    {
        get { return FB.IsLoggedIn; }
        private set { }
    }

    public void LogIn(FacebookDelegate<ILoginResult> resultCallback)
    {

        // When already logged in, resultCallback is never invoked, so callers must cover that case
        // through isLogged.
        if (isLogged)
            return;

        // user_friends is the permission behind the /me/friends query in GetFriends.
        var perms = new List<string>() { "public_profile", "user_friends" };
        FB.LogInWithReadPermissions(perms, resultCallback);
    }

    /// <summary>
    /// Starts the account-linking chain: link the Facebook account to the current server login; if
    /// that fails, unlink the device, log in with Facebook, relink the device and then call Reload.
    /// Each step runs only from the previous step's callback, so the order is fixed.
    /// </summary>
    private void LoginResult(ILoginResult result)
    {
        if (result == null || string.IsNullOrEmpty(result.Error))
        {
            MobileDebug.Log("Correct Facebook Login");
            foreach (string p in AccessToken.CurrentAccessToken.Permissions)
            {
                MobileDebug.Log(p);
            }
            VelbetixServer.Login.LinkFacebookAccount(FacebookLinkSuccesfull, FacebookLinkFailed);
        }
        else
        {
            MobileDebug.LogError("Problema en el Facebook Login");
            if (result != null)
            {
                MobileDebug.LogError(result.Error);
            }
        }
    }

    private void FacebookLinkSuccesfull()
    {
        MobileDebug.Log("New facebook account linked");
    }

    private void FacebookLinkFailed()
    {
        MobileDebug.LogWarning("Facebook account already in use");
        // Linking failed, so the device is detached from its current account before the switch to
        // the Facebook-backed account.
        VelbetixServer.Login.UnlinkDevice(DeviceUnlinked);
    }

    private void DeviceUnlinked()
    {
        MobileDebug.LogWarning("Device unlinked previous account");
        // Logs in on the server with Facebook once the device is free; the success handler relinks
        // the device.
        VelbetixServer.Login.Facebook(FacebookLoginSuccesful);
    }

    private void FacebookLoginSuccesful()
    {
        MobileDebug.LogWarning("Facebook Login");
        VelbetixServer.Login.LinkDeviceAccount(DeviceLinked);
    }

    private void DeviceLinked()
    {
        MobileDebug.LogWarning("Device linked");
        Reload();
    }

    public void LogOut()
    {
        // Does nothing when no user is logged in.
        if (!isLogged) return;
        FB.LogOut();
    }

    public void Share()
    {
        Share("https://play.google.com/store/apps/details?id=com.ValdaTro.MedievalClickerAlchemy", "Medieval Clicker", "A really awesome game!", "https://lh3.googleusercontent.com/CWtTLVG07WihhRVw7wSlyBsoQI7VPjROsS2RJdB7H4Pz5VXAOxJNc0LlN1a5KRkFyA=s180-rw");
    }

    public void Share(string url, string title, string description, string imageUrl)
    {
        // Both url and imageUrl must be absolute URIs; new Uri throws on anything else before the
        // share dialog opens.
        FB.ShareLink(new Uri(url), title, description, new Uri(imageUrl), null);
    }

    public void GetFriends(Action<FacebookUser[]> resultCallback)
    {
        string query = "/me/friends";
        // The callback always replaces appUsers and invokes resultCallback, even when parsing
        // throws; in that case it returns only the friends parsed before the error.
        FB.API(query, HttpMethod.GET, delegate (IGraphResult result)
        {
         List<FacebookUser> friends = new List<FacebookUser>();
         try
             {
                 // Expects a JSON object whose data array holds objects with name and id. A
                 // missing data key gives an empty list. A non-object response makes dict null, so
                 // ContainsKey throws and the catch below logs it.
                 var dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

                 if (dict.ContainsKey("data"))
                 {
                     var entries = dict["data"] as List<object>;

                     foreach (var entry in entries)
                     {
                         var dataEntry = entry as Dictionary<string, object>;
                         friends.Add(new FacebookUser()
                         {
                             name = dataEntry["name"] as string,
                             id = dataEntry["id"] as string
                         });

                     }
                 }
             }
             catch (Exception e)
             {
                 MobileDebug.LogError(e.Message);
                 MobileDebug.LogError(e.Source);
                 MobileDebug.LogError(e.StackTrace);
             }
             appUsers = friends.ToArray();
             resultCallback(appUsers);
         });
    }

    public void RequestNonAppUsers()
    {
        // The app_non_users filter limits the selector to friends who do not use the app; the
        // callback only logs the error text.
        FB.AppRequest(
            "Play Medieval Clicker Alchemy!!",
            filters: new object[] { "app_non_users" },
            title: "Alchemy"
        , callback: delegate (IAppRequestResult result)
        {
            MobileDebug.Log(result.Error);
        });

    }

    public void RequestAppUsers()
    {
        // The app_users filter offers only friends who already use the app.
        FB.AppRequest(
            "Play Medieval Clicker Alchemy!!",
            filters: new object[] { "app_users" },
            title: "Alchemy"
        , callback: delegate (IAppRequestResult result)
        {
            MobileDebug.Log(result.Error);
        });

    }

    public void RequestAll()
    {
        // No filter, so the selector offers all friends.
        FB.AppRequest(
            "Play Medieval Clicker Alchemy!!",
            title: "Alchemy"
        , callback: delegate (IAppRequestResult result)
        {
            MobileDebug.Log(result.Error);
        });
    }

    /// <summary>
    /// Addresses the given user ids directly; the "give gems" data string tells these requests
    /// apart from the "ask gems" ones sent by AskGemsFrom.
    /// </summary>
    public void SendGemsTo(FacebookUser[] users)
    {
        List<string> userIds = new List<string>();
        foreach (var user in users)
        {
            userIds.Add(user.id);
        }
        FB.AppRequest(
            "Use them wisely",
            userIds.ToArray(),
            callback: delegate (IAppRequestResult result)
             {
                 MobileDebug.Log(result.Error);
                 MobileDebug.Log(result.RawResult);

             },
            data: "give gems",
            title: "Alchemy"
             );
    }

    /// <summary>
    /// Same request shape as SendGemsTo, with a different message and the "ask gems" data string.
    /// </summary>
    public void AskGemsFrom(FacebookUser[] users)
    {
        List<string> userIds = new List<string>();
        foreach (var user in users)
        {
            userIds.Add(user.id);
        }
        FB.AppRequest(
            "I need some gems!",
            userIds.ToArray(),
            callback: delegate (IAppRequestResult result)
        {
            MobileDebug.Log(result.Error);
            MobileDebug.Log(result.RawResult);
        },
            data: "ask gems",
            title: "Alchemy"
             );
    }

    /// <summary>
    /// Fetches pending app requests and groups them by sender, so the callback gets one
    /// FacebookRequest for each sender, holding all of that sender's request ids. Example: requests
    /// r1 and r2 from sender A and r3 from sender B give two entries, A with ids [r1, r2] and B
    /// with [r3].
    /// </summary>
    public void GetRequests(Action<FacebookRequest[]> resultCallback)
    {
        MobileDebug.LogWarning("GetRequests");
        string query = "/me/apprequests";
        FB.API(query, HttpMethod.GET, delegate (IGraphResult result)
        {
            List<FacebookRequest> requests = new List<FacebookRequest>();
            try
            {
                MobileDebug.LogWarning("GetRequestsResult");

                var dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                if (dict.ContainsKey("data"))
                {
                    var entries = dict["data"] as List<object>;
                    MobileDebug.Log(entries.Count);
                    foreach (var entry in entries)
                    {
                        MobileDebug.Log(entry);
                        var dataEntry = entry as Dictionary<string, object>;
                        
                        var appData = dataEntry["application"] as Dictionary<string, object>;
                        // Skips requests that belong to other applications by comparing their
                        // application id with this app's id.
                        if (appData["id"].Equals(FB.AppId))
                        {

                            var fromData = dataEntry["from"] as Dictionary<string, object>;
                            string fromId = fromData["id"] as string;
                            string from = fromData["name"] as string;

                            string message = dataEntry["message"] as string;
                            string id = dataEntry["id"] as string;

                            // Linear search per entry; the first request from a sender sets the
                            // name and message, and later ones only add their id.
                            FacebookRequest fr = requests.Find((request) => request.fromId.Equals(fromId));
                            if (fr == null)
                            {
                                requests.Add(new FacebookRequest()
                                {
                                    ids = new List<string>() { id },
                                    fromId = fromId,
                                    from = from,
                                    message = message
                                });
                            }
                            else
                            {
                                fr.ids.Add(id);
                            }
                            
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MobileDebug.LogError(e.Message);
                MobileDebug.LogError(e.Source);
                MobileDebug.LogError(e.StackTrace);
            }
            // Invoked even after an exception, with the requests grouped up to that point.
            resultCallback(requests.ToArray());
        });
    }

    /// <summary>
    /// Sends one Graph DELETE for each grouped id, with no callback, so failures are not reported.
    /// </summary>
    public void DeleteRequest(FacebookRequest request)
    {
        foreach (string id in request.ids)
        {
            FB.API(id, HttpMethod.DELETE);
        }
    }


    public class FacebookUser
    {
        public string id;
        public string name;
    }

    /// <summary>
    /// Requests grouped by sender; ids holds every grouped request id, while from and message come
    /// from the first request.
    /// </summary>
    public class FacebookRequest
    {
        public List<string> ids;
        public string from;
        public string fromId;
        public string message;
    }

    /// <summary>
    /// Logs an AchievedLevel app event with a value of 1.0 and the level as its parameter.
    /// </summary>
    public void LogAchievedLevelEvent(string level)
    {
        var parameters = new Dictionary<string, object>();
        parameters[AppEventParameterName.Level] = level;

        FB.LogAppEvent(
            AppEventName.AchievedLevel,
            1.0f,
            parameters
        );
    }

    public void Reload()
    {
    }

    public bool GetFacebookUserGems(FacebookUser user)
    {
        return true;

    }

    public bool isUserAvailable(FacebookUser user)
    {
        // True when the user's id is not in the stored list of handled ids.
        return !userdIdsGotten.Contains(user.id);
    }
}
