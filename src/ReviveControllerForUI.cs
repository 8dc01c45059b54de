/*
 * Runs the revive window: StartWindow shows it and starts a countdown, and the race ends through
 * RaceManager.OnDie when the countdown runs out or the close button is pressed. The video button
 * stops the countdown, marks a revive, and then either revives or ends the race depending on
 * whether the video succeeded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ReviveControllerForUI : MonoBehaviour
{
    public GameObject Window;
    public Button _close;
    public Button _video;

    public Text Text_timer;
    public Image Fill;

    public float TimeToDie = 5;
    private Coroutine TimerCorut;

    /// <summary>
    /// Listeners are added on enable and all of them are removed on disable, so repeated enabling
    /// does not stack handlers.
    /// </summary>
    void OnEnable()
    {
        _close.onClick.AddListener(Close);
        _video.onClick.AddListener(Click);
    }
    void OnDisable()
    {
        _close.onClick.RemoveAllListeners();
        _video.onClick.RemoveAllListeners();

    }

    /// <summary>
    /// Close and Click stop the countdown started by StartWindow before ending or reviving.
    /// </summary>
    void Close()
    {
        StopCoroutine(TimerCorut);
        RaceManager.instance.OnDie();
        Window.SetActive(false);
    }


    void Click()
    {
        StopCoroutine(TimerCorut);

        RaceManager.instance.TakeRevive = true;

        // The window is closed right away, while the result arrives later through the callback.
        GameManager.instance.ShowSpilVideo(true, (bool sucsess) =>
        {
            if (sucsess)
            {
                StartCoroutine(RaceManager.instance.show());
            }
            else
                 RaceManager.instance.OnDie();

        });

        Window.SetActive(false);
    }

    public void StartWindow()
    {
        Window.SetActive(true);
        TimerCorut=StartCoroutine(timer());
    }

    IEnumerator timer()
    {
        float _timeRest = TimeToDie;

        while (_timeRest > 0)
        {
            _timeRest -= Time.deltaTime;
            // The fill falls from 1 to 0 over TimeToDie seconds.
            Fill.fillAmount = _timeRest / TimeToDie;

            string ms = string.Empty;
            // Hundredths of the remaining second: 3.456 left gives 45.6, shown as "45", and 0.05
            // left gives 5, shown as "05".
            float _mils = (_timeRest - (int)_timeRest) *100;
            if (_mils <= 10f)
            {
                if(_mils <= 0)
                {
                    _mils = 0;
                }

                ms = "0" + ((int)_mils).ToString();
            }
            else
            {
                ms = ((int)_mils).ToString();

            }

            // Every argument is a string, so the D2 specifiers leave them unchanged and any zero
            // padding comes from the concatenation: 3.456 left shows "00:03:45".
            string _time = string.Format("{0:D2}:{1:D2}:{2:D2}", 
                "00", "0" + ((int)_timeRest).ToString(), ms);

            Text_timer.text = _time;
            yield return 0;
        }
        RaceManager.instance.OnDie();
        Window.SetActive(false);
    }
}
