/*
 * Test buttons for FBManager: Init attaches logging handlers to its events and then calls
 * FBManager.Init, and each other public method triggers one FBManager request. Results arrive
 * through the events: the score handlers log FBManager.users, and LoadImage asks the entry marked
 * isMe to load its picture, which OnImageLoaded puts on rawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class testFBScores : MonoBehaviour
{
    public RawImage rawImage;

    /// <summary>
    /// Each call adds another set of handlers, so calling Init twice logs every event twice.
    /// </summary>
    public void Init()
    {
        //subscribing to events
        FBManager.OnInited += () => { Debug.Log("Inited"); };
        FBManager.OnLogged += (logged) => { Debug.Log("Logged " + logged); };
        FBManager.OnUserScoresLoaded += (sucess) =>
        {
            Debug.Log("user scores loaded" + sucess);
            if (sucess)
            {
                foreach (var u in FBManager.users)
                {
                    Debug.Log(u.ToString());

                }
            }
        };
        FBManager.OnAppScoresLoaded += (sucess) =>
        {
            Debug.Log("app scores loaded " + sucess);
            if (sucess)
            {
                foreach (var u in FBManager.users)
                {
                    Debug.Log(u.ToString());

                }
            }
        };
        FBManager.OnUserScoreSubmited += (sucess) =>
        {
            Debug.Log("user score submitted " + sucess);
            if (sucess)
            {
                foreach (var u in FBManager.users)
                {
                    Debug.Log(u.ToString());

                }
            }
        };
        FBManager.OnUserImageLoaded += OnImageLoaded;
        // The handlers are attached before this call so they are already in place for anything it
        // raises.
        FBManager.Init();

    }

    public void LogIn()
    {
        FBManager.LogIn();
    }

    public void LoadUserScores()
    {
        FBManager.LoadPlayerScores();
    }

    public void LoadAppScores()
    {
        FBManager.LoadAppScores();
    }

    public void SubmitScore()
    {
        FBManager.SubmitScore(UnityEngine.Random.Range(10, 100));
    }

    public void DeleteScore()
    {
        FBManager.DeletePlayerScores();
    }

    public void LoadImage()
    {
        var me = FBManager.users.Find(u => u.isMe);
        // Find returns null when no entry has isMe set, so there is no user whose image could be
        // loaded.
        if (me == null)
        {
            Debug.Log("me not found in users");
            return;
        }
        me.LoadImage();
    }

    void OnImageLoaded(FBUserScore user)
    {
        Debug.Log("Image loaded");
        rawImage.texture = user.image;
    }

    public void Post()
    {
        int n = 1;
        int level = 3;
        // With n = 1 and level = 3 this gives (0 * 9) + 3 = 3, the number that goes into the
        // message.
        int score = ((n - 1) * 9) + level;
        var text = string.Format("CONGRATULATIONS! I have reached level {0} playing Mad Truck Challenge!", score);

        Debug.Log("posting text:" + text);
        FBManager.Post(text);
    }

    public void Share()
    {
        int n = 1;
        int level = 3;
        int score = ((n - 1) * 9) + level;
        var text = string.Format("CONGRATULATIONS! I have reached level {0} playing Mad Truck Challenge!", score);
    }

    public void Share2()
    {
    }

    public void Share3()
    {
    }
}
