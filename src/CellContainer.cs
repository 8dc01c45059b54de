/*
 * Drives one level icon in the level gallery: it shows the locked, opened, completed, star and cup
 * markers, shifts a profile avatar, and turns a short pointer tap into a delayed click callback
 * carrying its pack and level. The gallery calls Init to hand in the callback, then SetState and
 * SetActive to reflect saved progress. Pointer down and up scale the icon with a tween and decide
 * whether the gesture was a tap or a drag. Start caches the resting scale, and OnPress calls it
 * first if needed so the tween always has a base scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



[SelectionBase]

public class CellContainer : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Pack numbers start at 1, so the int cast in Pack gives 1 to 5 and can index the gallery's
    /// 6-wide grid directly without shifting.
    /// </summary>
    enum packInGallery
    {
        _1 = 1,
        _2,
        _3,
        _4,
        _5
    }

    /// <summary>
    /// Levels likewise run 1 to 12, matching the gallery grid's second dimension of 13 with index 0
    /// unused.
    /// </summary>
    enum levelInPack
    {
        _1 = 1,
        _2,
        _3,
        _4,
        _5,
        _6,
        _7,
        _8,
        _9,
        _10,
        _11,
        _12
    }

    [SerializeField] private packInGallery packNumber;
    [SerializeField] private levelInPack levelNumber;

    [SerializeField] private GameObject opened;
    [SerializeField] private GameObject locked;
    [SerializeField] private GameObject active;
    [SerializeField] private GameObject complete;
    [SerializeField] private GameObject star;
    [SerializeField] private GameObject cup;

    [SerializeField]
    private RawImage avatarFB;
    /// <summary>
    /// Fallback used only if avatarFB is not assigned; Awake replaces it with the avatar's authored
    /// local Y, so later shifts are relative to the scene layout.
    /// </summary>
    private float avatarDefaultPositionY = -1000;

    Action<int, int> click;

    float posX;

    private Vector2 pressedScale = new Vector2(1.1f, 1.1f);

    private float scaleDuration = 0.05f;

    private Transform scaleTarget;
    private Vector3 mScale;
    private bool mStarted;

    void Awake()
    {
        if (avatarFB != null)
        {
            avatarDefaultPositionY = avatarFB.GetComponent<RectTransform>().localPosition.y;
        }
    }

    #region getters
    public int Pack
    {
        get { return (int)packNumber; }
    }

    public int Level
    {
        get { return (int)levelNumber; }
    }

    /// <summary>
    /// Builds a new list on every read, holding the opened and active RectTransforms that the
    /// gallery pulses while this cell is the active level.
    /// </summary>
    public List<RectTransform> ObjectsForAnimation
    {
        get
        {
            List<RectTransform> rectT = new List<RectTransform>();
            rectT.Add(opened.GetComponent<RectTransform>());
            rectT.Add(active.GetComponent<RectTransform>());
            return rectT;
        }
    }

    #endregion

    public void Init(Action<int, int> _click)
    {
        this.click = _click;
    }

    public void SetActive(bool active)
    {
        this.active.SetActive(active);
    }

    public void SetState(bool locked, bool complete = false, bool star = false, bool cup = false)
    {
        if (opened != null)
        {
            opened.SetActive(!locked);
        }
        else
        {
            Debug.LogError("Not all object all references!!!");
        }

        if (this.locked != null)
        {
            this.locked.SetActive(locked);
        }
        else
        {
            Debug.LogError("Not all object all references!!!");
        }

        if (this.complete != null)
        {
            this.complete.SetActive(complete);
        }
        else
        {
            Debug.LogError("Not all object all references!!!");
        }

        if (this.star != null)
        {
            this.star.SetActive(star);
        }
        else
        {
            Debug.LogError("Not all object all references!!!");
        }

        if (this.cup != null)
        {
            this.cup.SetActive(cup);
        }
        else
        {
            Debug.LogError("Not all object all references!!!");
        }

        if (avatarFB != null)
        {
            //настоящия позиция за аватар
            Vector3 newPosition = new Vector3(avatarFB.GetComponent<RectTransform>().localPosition.x, avatarDefaultPositionY);

            //преместена позиция
            Vector3 lastPosition = new Vector3(avatarFB.GetComponent<RectTransform>().localPosition.x, avatarDefaultPositionY - 20f);

            // activeSelf is read right after the toggle above, so a completed level keeps the
            // avatar at its authored Y and any other state drops it 20 units lower; a default Y of
            // 50 gives 50 when complete and 30 otherwise.
            avatarFB.GetComponent<RectTransform>().localPosition = this.complete.activeSelf ? newPosition : lastPosition;
        }
        else
        {
            Debug.LogError("Not all object all references!!!");
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnPress(true);
        posX = eventData.position.x;
    }

    IEnumerator ru()
    {
        // The click fires 0.2 seconds after release, by which time the 0.05 second release tween
        // has had time to finish.
        yield return new WaitForSeconds(0.2f);
        if (click != null)
        {
            click(Pack, Level);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnPress(false);

        // A tap counts only if the pointer moved at most 5 units horizontally between down and up;
        // down at x 100 and up at 104 clicks, while up at 110 is treated as a scroll drag and
        // ignored.
        if (Mathf.Abs(posX - eventData.position.x) <= 5)
        {
            // The coroutine is started by its name, so the method must keep the name ru for this
            // call to find it.
            StartCoroutine("ru");
        }
        
    }



    void Start()
    {
        // Runs once and caches the resting scale, so pressing scales relative to it and releasing
        // returns to it exactly.
        if (!mStarted)
        {
            mStarted = true;
            if (scaleTarget == null)
            {
                scaleTarget = transform;
            }
            mScale = scaleTarget.localScale;
        }
    }


    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (!mStarted)
            {
                Start();
            }
            // The pressed scale multiplies only x and y, so a resting scale of (1,1,1) tweens to
            // (1.1,1.1,1) on press and back on release.
            TweenScale tween = TweenScale.Begin(scaleTarget.gameObject, scaleDuration, (isPressed ? Vector3.Scale(mScale, new Vector3(this.pressedScale.x, this.pressedScale.y, 1f)) : mScale));
            tween.method = UITweener.Method.EaseInOut;
        }
    }

}
