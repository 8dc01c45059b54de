/*
 * Holds HUD bars and a rocket counter that other code reaches through a static instance, which is
 * set each time the component is enabled, so the last one enabled wins.
 */
using UnityEngine;
using UnityEngine.UI;


public class LablesControll : MonoBehaviour
{
    static LablesControll _instance;

    public Image HealthSlider;
    public Image TurboSlider;
    public Text RocketsLable;
    public static LablesControll instance
    {
        get
        {
            return _instance;
        }
    }

    void OnEnable()
    {
        _instance = this;
    }

    /// <summary>
    /// Image fill runs from 0 (empty) to 1 (full).
    /// </summary>
    public void ChangeHealthLable(float m)
    {
        HealthSlider.fillAmount = m;
    }


    public void ChangeHTurboLable(float m)
    {
        TurboSlider.fillAmount = m;
    }

    /// <summary>
    /// Drops the fraction, so 2.9 shows "2".
    /// </summary>
    public void ChangeRocketsLable(float m)
    {
        RocketsLable.text=((int)m).ToString();
    }

}
