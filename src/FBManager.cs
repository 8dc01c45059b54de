/*
 * Wraps the Facebook SDK behind static methods that initialize, log in, load, submit and delete
 * scores, and post to the feed, reporting each outcome through a public delegate. Every public
 * delegate starts out as an empty method, so it can be raised before anyone subscribes, and
 * listeners join with +=. SDK callbacks are created on first use and cached in static fields.
 * Scores from every request are merged into the shared users list by UserID. After init finds a
 * logged-in session, or after a login succeeds, the current progress is submitted as 100 * pack +
 * level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Facebook;
using Facebook.MiniJSON;

public static class FBManager
{
    public delegate void DelOnFBInited();

    /// <summary>
    /// Empty default, so OnInited() can be raised even when nobody has subscribed.
    /// </summary>
    public static DelOnFBInited OnInited = InithOnInited;
    private static void InithOnInited()
    {
    }

    public delegate void DelOnFbLoggedIn(bool isLogged);

    public static DelOnFbLoggedIn OnLogged = InithOnLogged;
    private static void InithOnLogged(bool a)
    {
    }

    public delegate void DelUserScoresRequest(bool success);

    public static DelUserScoresRequest OnUserScoresLoaded = InithOnUserScoresLoaded;
    private static void InithOnUserScoresLoaded(bool a)
    {
    }
    public static DelUserScoresRequest OnUserScoreSubmited = InithOnUserScoreSubmited;
    private static void InithOnUserScoreSubmited(bool a)
    {
    }
    public static DelUserScoresRequest OnUserScoreDeleted = InithOnUserScoreDeleted;
    private static void InithOnUserScoreDeleted(bool a)
    {
    }
    public static DelUserScoresRequest OnAppScoresLoaded = InithOnAppScoresLoaded;
    private static void InithOnAppScoresLoaded(bool a)
    {
    }
    public static DelUserScoresRequest OnPostComplete = InithOnPostComplete;
    private static void InithOnPostComplete(bool a)
    {
    }

    /// <summary>
    /// Scans packs 1 to 4 and levels 1 to 9 and keeps 100 * pack + level for the last open level
    /// found. The break only ends the current pack, so the next pack is still checked. Example: all
    /// of pack 1 and levels 1 to 3 of pack 2 are open, level 2-4 and pack 3 level 1 are closed, and
    /// the result is 203. If nothing is open the result is 101.
    /// </summary>
    public static int GetLastAvailableScore()
    {
        int score = 101;

        for (int i = 1; i <= 4; i++)
            for (int j = 1; j <= 9; j++)
            {
                if (ProgressBase<ProgressManager>.instance.levels.Pack(i).Level(j).isOpen)
                    score = 100 * i + j;
                else
                    break;
            }

        return score;
    }

    public delegate void DelOnUserImageLoaded(FBUserScore u);

    public static DelOnUserImageLoaded OnUserImageLoaded = InithOnUserImageLoaded;
    private static void InithOnUserImageLoaded(FBUserScore a)
    {
    }

    /// <summary>
    /// Set when a POST is sent, copied into the local entry when the POST succeeds, and set back to
    /// 0 after a successful delete. SubmitScore checks it against 500.
    /// </summary>
    private static int lastSubmitedScore;

    private static InitDelegate OnFBInitedDelegate;
    private static FacebookDelegate OnFBLoggedInDelegate;
    private static FacebookDelegate OnLoadPlayerScoresCompleteDelegate;
    private static FacebookDelegate OnAppScoresCompleteDelegate;
    private static FacebookDelegate OnScoreSubmitedDelegate;
    private static FacebookDelegate OnScoreResetDelegate;
    private static FacebookDelegate OnScoreDeletedDelegate;
    private static FacebookDelegate LogPostResultDelegate;

    /// <summary>
    /// The init callback is OnFBInited; the delegate is cached so the same instance is passed every
    /// time.
    /// </summary>
    public static void Init()
    {
        if (OnFBInitedDelegate == null)
        {
            OnFBInitedDelegate = OnFBInited;
        }
        FB.Init(OnFBInitedDelegate);
    }

    /// <summary>
    /// When the SDK is not ready, this only starts init and returns. OnFBInited does not log in, so
    /// LogIn has to be called again after init.
    /// </summary>
    public static void LogIn()
    {
        if (!FB.IsInitialized)
        {
            FBManager.Init();
            return;
        }


        var perms = "publish_actions,email,user_friends";
        if (OnFBLoggedInDelegate == null)
        {
            OnFBLoggedInDelegate = OnFBLoggedIn;
        }

        FB.Login(perms, OnFBLoggedInDelegate);
    }

    /// <summary>
    /// OnLogged(false) is raised even when the SDK was never initialized, so listeners reset their
    /// display either way.
    /// </summary>
    public static void LogOut()
    {
        if (FB.IsInitialized) FB.Logout();
        OnLogged(false);
    }

    public static bool isInited
    {
        get { return FB.IsInitialized; }
    }

    public static bool isLogged
    {
        get { return FB.IsLoggedIn; }
    }

    public static string UserId
    {
        get
        {
            return FB.UserId;
        }
    }
    /// <summary>
    /// Keyed by AppID. Every score built in this file gets FB.AppId, so each new score replaces the
    /// previous entry here.
    /// </summary>
    static Dictionary<string, FBUserScore> userScores = new Dictionary<string, FBUserScore>();
    static Dictionary<string, FBUserScore> appScores = new Dictionary<string, FBUserScore>();

    /// <summary>
    /// Holds one entry per UserID. An entry stays the first object seen for that user, and later
    /// merges only copy Score into it, so a downloaded image survives reloads.
    /// </summary>
    public static List<FBUserScore> users = new List<FBUserScore>();
    /// <summary>
    /// Replaced in SubmitScore by the other users who had exactly the player's old score, taken
    /// just before that score goes up.
    /// </summary>
    public static List<FBUserScore> usersCanBeat = new List<FBUserScore>();

    /// <summary>
    /// Listeners are told first. A score is submitted only when the restored session is already
    /// logged in.
    /// </summary>
    static void OnFBInited()
    {
        OnInited();
        if (FB.IsLoggedIn)
        {
            SubmitScore(GetLastAvailableScore());
        }
    }

    /// <summary>
    /// OnLogged is raised before the submit and the app-score request. FBAvatarsManager.OnLogged
    /// also calls LoadAppScores, so two such requests can be running at once.
    /// </summary>
    static void OnFBLoggedIn(FBResult result)
    {
        OnLogged(FB.IsLoggedIn);

        if (FB.IsLoggedIn)
        {
            SubmitScore(GetLastAvailableScore());
            FBManager.LoadAppScores();
        }
    }

    /// <summary>
    /// Sends GET /{user}/scores. Rows are merged by OnLoadPlayerScoresComplete, and the result is
    /// reported through OnUserScoresLoaded.
    /// </summary>
    public static void LoadPlayerScores()
    {
        string query = "/" + FB.UserId + "/scores";
        var method = HttpMethod.GET;

        if (OnLoadPlayerScoresCompleteDelegate == null)
        {
            OnLoadPlayerScoresCompleteDelegate = OnLoadPlayerScoresComplete;
        }
        FB.API(query, method, OnLoadPlayerScoresCompleteDelegate);
    }

    /// <summary>
    /// Sends GET /{app}/scores. Rows are merged by OnAppScoresComplete, and the result is reported
    /// through OnAppScoresLoaded.
    /// </summary>
    public static void LoadAppScores()
    {
        string query = "/" + FB.AppId + "/scores";
        var method = HttpMethod.GET;

        if (OnAppScoresCompleteDelegate == null)
        {
            OnAppScoresCompleteDelegate = OnAppScoresComplete;
        }
        FB.API(query, method, OnAppScoresCompleteDelegate);
    }

    /// <summary>
    /// When lastSubmitedScore is above 500 the argument is not used: the player's scores are
    /// deleted, and a successful delete calls SubmitScore again with GetLastAvailableScore().
    /// Otherwise the local entry is updated before the POST is sent. Example: if the player was on
    /// 105 and submits 203, every other user on 105 becomes usersCanBeat, and then the player's
    /// Score becomes 203.
    /// </summary>
    public static void SubmitScore(int score)
    {
        if (lastSubmitedScore > 500)
        {
            string queryDelete = "/" + FB.UserId + "/scores";
            var methodDelete = HttpMethod.DELETE;

            if (OnScoreResetDelegate == null)
            {
                OnScoreResetDelegate = delegate(FBResult fbres) {
                    if (string.IsNullOrEmpty(fbres.Error))
                    {
                        SubmitScore(GetLastAvailableScore());
                    }
                };
            }
            FB.API(queryDelete, methodDelete, OnScoreResetDelegate);
        }
        else
        {
            lastSubmitedScore = score;
            var me = users.Find(u => u.isMe);
            if (me != null)
            {
                if (me.Score < score)
                {
                    usersCanBeat = users.FindAll(u => u.Score == me.Score && !u.isMe);
                }
                me.Score = score;
            }
            // The score goes into the query string of a POST to the player's scores.
            string query2 = "/" + FB.UserId + "/scores?score=" + score;
            HttpMethod method2 = HttpMethod.POST;
            if (OnScoreSubmitedDelegate == null)
            {
                OnScoreSubmitedDelegate = OnScoreSubmited;
            }
            FB.API(query2, method2, OnScoreSubmitedDelegate);
        }
    }

    public static void DeletePlayerScores()
    {
        string query = "/" + FB.UserId + "/scores";
        var method = HttpMethod.DELETE;

        if (OnScoreDeletedDelegate == null)
        {
            OnScoreDeletedDelegate = OnScoreDeleted;
        }
        FB.API(query, method, OnScoreDeletedDelegate);
    }

    /// <summary>
    /// Expects a JSON object whose "data" array holds rows that FBUserScore(object) can parse. Each
    /// row is merged, and then success is reported once.
    /// </summary>
    static void OnLoadPlayerScoresComplete(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            OnUserScoresLoaded(false);
            return;
        }

        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
        var res = dict["data"] as List<object>;

        foreach (object obj in res)
        {
            FBUserScore score = new FBUserScore(obj);
            AddToUserScores(score);
        }

        OnUserScoresLoaded(true);
    }

    /// <summary>
    /// Puts the new object into both dictionaries. In users, an existing entry for the same UserID
    /// only takes the new Score, and a user not seen before is added as this object.
    /// </summary>
    static void AddToUserScores(FBUserScore score)
    {
        if (userScores.ContainsKey(score.AppID))
        {
            userScores[score.AppID] = score;
        }
        else
        {
            userScores.Add(score.AppID, score);
        }

        if (appScores.ContainsKey(score.UserID))
        {
            appScores[score.UserID] = score;
        }
        else
        {
            appScores.Add(score.UserID, score);
        }

        var added = users.Find(u => u.UserID == score.UserID);
        if (added != null)
        {
            added.Score = score.Score;
        }
        else
        {
            users.Add(score);
        }
    }


    static void OnAppScoresComplete(FBResult result)
    {
        if (result.Error != null)
        {
            OnAppScoresLoaded(false);
            return;
        }

        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
        var res = dict["data"] as List<object>;
        foreach (object obj in res)
        {
            FBUserScore score = new FBUserScore(obj);
            AddToAppScores(score);
        }

        OnAppScoresLoaded(true);
    }

    /// <summary>
    /// Has the same effect as AddToUserScores; only the order of the two dictionary writes differs.
    /// </summary>
    static void AddToAppScores(FBUserScore score)
    {
        if (appScores.ContainsKey(score.UserID))
        {
            appScores[score.UserID] = score;
        }
        else
        {
            appScores.Add(score.UserID, score);
        }

        if (userScores.ContainsKey(score.AppID))
        {
            userScores[score.AppID] = score;
        }
        else
        {
            userScores.Add(score.AppID, score);
        }

        var added = users.Find(u => u.UserID == score.UserID);
        if (added != null)
        {
            added.Score = score.Score;
        }
        else
        {
            users.Add(score);
        }
    }

    /// <summary>
    /// Reports failure on an SDK error, a response without "success", or a "success" that converts
    /// to false. On success it merges a new entry holding lastSubmitedScore, which is the newest
    /// submitted value when several submits overlap.
    /// </summary>
    static void OnScoreSubmited(FBResult result)
    {
        if (result.Error != null)
        {
            OnUserScoreSubmited(false);
            return;
        }

        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;

        if(!dict.ContainsKey("success"))
        {
            OnUserScoreSubmited(false);
            return;
        }

        if (Convert.ToBoolean(dict["success"]))
        {
            var score = new FBUserScore();
            score.AppID = FB.AppId;
            score.UserID = FB.UserId;
            score.Score = lastSubmitedScore;

            AddToUserScores(score);
            AddToAppScores(score);

            OnUserScoreSubmited(true);
        }
        else
        {
            OnUserScoreSubmited(false);
        }
    }


    /// <summary>
    /// A delete reports through OnUserScoreDeleted.
    /// </summary>
    static void OnScoreDeleted(FBResult result)
    {
        // Handled like OnScoreSubmited, except that on success the local score is set to zero.
        if (result.Error != null)
        {
            OnUserScoreDeleted(false);
            return;
        }

        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;

        if(!dict.ContainsKey("success"))
        {
            OnUserScoreDeleted(false);
            return;
        }

        if (Convert.ToBoolean(dict["success"]))
        {
            var score = new FBUserScore();
            score.AppID = FB.AppId;
            score.UserID = FB.UserId;
            // Sets the stored entry and lastSubmitedScore to zero together, so the next
            // SubmitScore sends a POST instead of another delete.
            score.Score = lastSubmitedScore = 0;

            AddToUserScores(score);
            AddToAppScores(score);

            OnUserScoreDeleted(true);
        }
        else
        {
            OnUserScoreDeleted(false);
        }
    }

    /// <summary>
    /// Opens a feed dialog whose link fields are fixed; only the description comes from text.
    /// </summary>
    public static void Post(string text)
    {
        string toId = string.Empty;
        string link = "https://play.google.com/store/apps/details?id=com.example.game";
        string linkName = "Download on GooglePlay";
        string linkCaption = "Mad Truck Challenge";
        string linkDesc = text;
        string picture = "http://cdn.example/content/game-icon.png";
        string mediaSource = string.Empty;
        string actionName = string.Empty;
        string actionLink = string.Empty;
        string reference = string.Empty;

        if (LogPostResultDelegate == null)
        {
            LogPostResultDelegate = PostCallback;
        }
        FB.Feed(
            toId,
            link,
            linkName,
            linkCaption,
            linkDesc,
            picture,
            mediaSource,
            actionName,
            actionLink,
            reference,
            null,
            LogPostResultDelegate);
    }

    /// <summary>
    /// Counts the post as made only when the response contains an "id" key.
    /// </summary>
    static void PostCallback(FBResult result)
    {
        if (result.Error != null)
        {
            OnPostComplete(false);
            return;
        }

        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
        
        if(dict.ContainsKey("id"))
        {
            OnPostComplete(true);
        }
        else
        {
            OnPostComplete(false);
        }
    }
}

/// <summary>
/// One player's score row, plus that player's downloaded profile picture once it has loaded.
/// </summary>
[Serializable]
public class FBUserScore
{
    const int imgHeight = 100;
    const int imgWidth = 100;

    public string UserID;
    public string UserName;
    public int Score;
    public string AppID;
    public string AppName;
    public Texture2D image;

    public FBUserScore()
    {
    }

    /// <summary>
    /// Expects a dictionary holding "user" (with "id" and "name") and "score". AppID is taken from
    /// FB.AppId, not from the row, and Convert.ToInt32 accepts whatever numeric type the JSON
    /// parser produced.
    /// </summary>
    public FBUserScore(object row)
    {
        Dictionary<string, object> res = row as Dictionary<string, object>;

        Dictionary<string, object> user = res["user"] as Dictionary<string, object>;
        UserID = Convert.ToString(user["id"]);
        UserName = Convert.ToString(user["name"]);

        Score = Convert.ToInt32(res["score"]);

        AppID = FB.AppId;
    }

    /// <summary>
    /// True for the row of the logged-in user.
    /// </summary>
    public bool isMe
    {
        get
        {
            return FBManager.UserId == UserID;
        }
    }

    public override string ToString()
    {
        return string.Format("id:{0} name:{1} score:{2}", UserID, UserName, Score);
    }

    /// <summary>
    /// Requests a 100 by 100 profile picture. On success it stores the picture and raises
    /// OnUserImageLoaded with this instance; on failure nothing is raised.
    /// </summary>
    public void LoadImage()
    {
        WWWTextureDownload.Create(GetProfileUrl(), delegate(Texture2D t)
        {
            image = t;
            FBManager.OnUserImageLoaded(this);
        }
        );
    }

    private string GetProfileUrl()
    {
        return string.Format("https://graph.facebook.com/{0}/picture?width={1}&height={2}", UserID, imgWidth, imgHeight);
    }


    /// <summary>
    /// Each download gets its own temporary GameObject so that a coroutine can run even when
    /// started from non-component code. The object destroys itself when the download ends, whether
    /// or not it worked.
    /// </summary>
    class WWWTextureDownload : MonoBehaviour
    {
        Action<Texture2D> OnImageLoaded;

        public static void Create(string url, Action<Texture2D> callback)
        {
            GameObject go = new GameObject("download_img");
            var d = go.AddComponent<WWWTextureDownload>();
            d.LoadImage(url, callback);
        }

        public void LoadImage(string url, Action<Texture2D> callback)
        {
            OnImageLoaded = callback;
            StartCoroutine(Loading(url));
        }

        IEnumerator Loading(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                OnImageLoaded(www.texture);
            }
            Destroy(gameObject);
        }
    }
}
