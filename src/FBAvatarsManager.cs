/*
 * Shows friends' profile pictures on level-map slots chosen from each player's score, with every
 * player on the same slot sharing one holder. While enabled it listens to FBManager events, and
 * each login, score load or finished download sends users through AddUser. AddUser moves a user
 * out of any old holder and into the holder whose number matches the converted score, then calls
 * SetAvatarsOnLevels. That redraw waits until every user with a nonzero score has an image, clears
 * all holders, and animates the textures of each holder that has users.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class FBAvatarsManager : MonoBehaviour
{
    /// <summary>
    /// One map slot. number is compared with ConvertToLocalLevel results, frameOver is filled in by
    /// DisableAllAvatars, and the order of users is the order their textures are animated.
    /// </summary>
    [Serializable]
    public class FBAvatarHolder
    {
        public int number;
        public GameObject go;
        public RawImage rawImage;
        public GameObject frameOver;
        public List<FBUserScore> users = new List<FBUserScore>();

        public FBAvatarHolder(int number, GameObject go, RawImage rawImage)
        {
            this.number = number;
            this.go = go;
            this.rawImage = rawImage;
        }
    }

    public GameObject AvatarHolder;
    public GameObject AvatarFrames;

    public List<FBAvatarHolder> avatars = new List<FBAvatarHolder>();

    /// <summary>
    /// Maps a submitted score (100 * pack + level) back to a map slot number, with each pack after
    /// the first adding 9 slots. Example: 203 loops twice, page 1, score 3, result 12; 105 gives
    /// page 0, result 5.
    /// </summary>
    private int ConvertToLocalLevel(int score)
    {
        int page = -1;
        while (score > 100)
        {
            page++;
            score -= 100;
        }
        return page * 9 + score;
    }

    /// <summary>
    /// Hides every child of AvatarHolder but leaves AvatarHolder itself active. Then it looks up
    /// each holder's frame again by name, for example holder 12 looks for a child named f12, and
    /// hides it. A holder without a match gets a null frame, which later code checks for. The users
    /// lists are not cleared.
    /// </summary>
    private void DisableAllAvatars()
    {
        for (int i = 0; i < AvatarHolder.transform.childCount; i++)
        {
            AvatarHolder.transform.GetChild(i).gameObject.SetActive(false);
        }

        AvatarHolder.gameObject.SetActive(true);

        foreach (var item in avatars)
        {
            var frame = AvatarFrames.transform.Find("f" + item.number.ToString());
            item.frameOver = frame != null ? frame.gameObject : null;
            if (item.frameOver != null)
                item.frameOver.gameObject.SetActive(false);
        }
    }

    private enum AvatarsLoadedState
    {
        None,
        Loading
    }

    /// <summary>
    /// Makes sure only one IWaitAvatarsLoaded actually waits, even though each user without an
    /// image starts one.
    /// </summary>
    private AvatarsLoadedState ALS;

    /// <summary>
    /// The target holder is looked up before anything is removed. Every entry with the same UserID
    /// is then taken out of every holder, so a player whose score moves from slot 5 to slot 12
    /// leaves slot 5, and a holder left empty is hidden along with its parent. If no holder
    /// matches, the user is only removed.
    /// </summary>
    public void AddUser(FBUserScore user)
    {
        var holder = avatars.Find(a => a.number == ConvertToLocalLevel(user.Score));
        foreach (var item in avatars)
        {
            var usr = item.users.Find(us => us.UserID == user.UserID);
            if (usr != null)
            {
                item.users.Remove(usr);
                if (item.users.Count == 0)
                {
                    item.go.SetActive(false);
                    item.go.transform.parent.gameObject.SetActive(false);
                }
            }
        }
        if (holder != null)
        {
            if (!holder.users.Contains(user))
                holder.users.Add(user);
        }
        SetAvatarsOnLevels();
    }

    /// <summary>
    /// Subscribes first so that events raised by the calls below are handled. If logged in, it
    /// places users who already have images, starts downloads for the rest, and asks for app
    /// scores.
    /// </summary>
    void OnEnable()
    {
        FBManager.OnUserImageLoaded += OnUserImageLoaded;
        FBManager.OnAppScoresLoaded += OnAppScoresLoaded;
        FBManager.OnUserScoresLoaded += OnUserScoresLoaded;
        FBManager.OnLogged += OnLogged;

        DisableAllAvatars();

        if (!FBManager.isLogged) return;

        foreach (var u in FBManager.users)
        {
            if (u.image != null)
            {
                AddUser(u);
            }
            else
            {
                u.LoadImage();
                StartCoroutine(IWaitAvatarsLoaded());
            }
        }

        FBManager.LoadAppScores();
    }

    /// <summary>
    /// Removes the same four handlers, so the static FBManager delegates stop calling this
    /// component.
    /// </summary>
    void OnDisable()
    {
        FBManager.OnUserImageLoaded -= OnUserImageLoaded;
        FBManager.OnAppScoresLoaded -= OnAppScoresLoaded;
        FBManager.OnUserScoresLoaded -= OnUserScoresLoaded;
        FBManager.OnLogged -= OnLogged;
    }

    /// <summary>
    /// Polls once per frame until no user in FBManager.users has a null image, then redraws. A
    /// download that fails never sets the image, so polling goes on.
    /// </summary>
    IEnumerator IWaitAvatarsLoaded()
    {
        if (ALS == AvatarsLoadedState.Loading)
        {
            yield break;
        }
        ALS = AvatarsLoadedState.Loading;

        while (FBManager.users.Find(u => u.image == null) != null)
        {
            yield return null;
        }
        ALS = AvatarsLoadedState.None;

        SetAvatarsOnLevels();
    }

    void OnLogged(bool success)
    {
        if (success)
        {
            FBManager.LoadAppScores();

            foreach (var u in FBManager.users)
            {
                if (u.image != null)
                {
                    AddUser(u);
                }
                else
                {
                    u.LoadImage();
                    StartCoroutine(IWaitAvatarsLoaded());
                }
            }
        }
        else
        {
            DisableAllAvatars();
        }
    }

    void OnAppScoresLoaded(bool success)
    {
        if (success)
        {
            foreach (var u in FBManager.users)
            {
                if (u.image != null)
                {
                    AddUser(u);
                }
                else
                {
                    u.LoadImage();
                    StartCoroutine(IWaitAvatarsLoaded());
                }

            }
            SetAvatarsOnLevels();
        }else{
            DisableAllAvatars();
        }
    }

    /// <summary>
    /// Starts downloads without the waiting coroutine, because each finished image arrives through
    /// OnUserImageLoaded and then AddUser.
    /// </summary>
    void OnUserScoresLoaded(bool success)
    {
        if (success)
        {
            foreach (var u in FBManager.users)
            {
                if (u.image != null)
                {
                    AddUser(u);
                }
                else
                {
                    u.LoadImage();
                }
            }
            SetAvatarsOnLevels();
        }else{
            DisableAllAvatars();
        }
    }

    void OnUserImageLoaded(FBUserScore user)
    {
        AddUser(user);
    }


    /// <summary>
    /// Returns without changing anything while a user with a nonzero score has no image. Otherwise
    /// it first clears the animation on all holders, so holders that are now empty lose their old
    /// textures. It then resets and shows each holder that has users, for example three users give
    /// an array of three textures in list order.
    /// </summary>
    void SetAvatarsOnLevels()
    {
        foreach (var u in FBManager.users)
        {
            // A zero score converts to -9 in ConvertToLocalLevel, so such users do not hold up the
            // redraw.
            if (u.image == null && u.Score != 0) return;
        }

        foreach (var holder in avatars)
        {
            AnimatedRawImage.Delete(holder.go);
        }

        foreach (var holder in avatars)
        {            
            if (holder.users.Count > 0)
            {
                Texture2D[] textures = new Texture2D[holder.users.Count];
                for (int i = 0; i < textures.Length; i++)
                {
                    textures[i] = holder.users[i].image;
                }


                holder.go.transform.localPosition = Vector3.zero;
                holder.go.SetActive(true);
                if (holder.frameOver != null)
                    holder.frameOver.SetActive(true);
                holder.go.transform.parent.gameObject.SetActive(true);

                AnimatedRawImage.SetAnimatedTextures(holder.go, textures);
            }
        }
    }
}
