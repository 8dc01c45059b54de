/*
 * Turns each Escape key press into a back action that depends on the game's current state. Update
 * polls the key and switches on GameManager.instance.currentState. On menu-like screens it first
 * calls a Check helper, which closes the first open popup it finds and returns true. Only when
 * that helper returns false does it load the previous scene. During a race Escape pauses, and on
 * the main menu it starts a two-press quit confirmation kept in isEscape and timed by a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EscQuitGame : MonoBehaviour {

    /// <summary>
    /// True only while escapeTrueForSeconds is running; a second Escape press during that time
    /// quits the application.
    /// </summary>
    bool isEscape = false;

    void Update ()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding Escape triggers a
        // single action.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (GameManager.instance.currentState)
            {
                case GameManager.gameState.MainPreloader:
                    {
                        CheckMainPreloader();
                        break;
                    }
                case GameManager.gameState.Menu:
                    {
                            Escape();
                        break;
                    }
                case GameManager.gameState.Levels:
                    {
                            // A true result means a popup used up this press, so leaving the scene
                            // needs another press.
                            if (!CheckLevels())
                            {
                                GameManager.instance.LoadLevel("Locations", true);
                            }
                        break;
                    }
                case GameManager.gameState.Shop:
                    {
                            if (!CheckShop())
                            {
                                // The back target from the shop depends on active_pack: the value
                                // 5 goes to Levels and any other value goes to CarSelect.
                                if (ProgressManager.instance.levels.active_pack == 5)
                                {
                                    GameManager.instance.LoadLevel("Levels", true);
                                }
                                else {
                                    GameManager.instance.LoadLevel("CarSelect", true);
                                }
                            }
                        break;
                    }
                case GameManager.gameState.Finish:
                    {
                            if (!CheckShopWindow())
                            {
                                GameManager.instance.LoadLevel("Levels", true);
                            }
                        break;
                    }
                case GameManager.gameState.CarSelect:
                    {
                            if (!CheckCarSelect())
                            {
                                GameManager.instance.LoadLevel("Levels", true);
                            }
                        break;
                    }
                // Both race states share the pause handler, so Escape during the countdown also
                // pauses.
                case GameManager.gameState.Race:
                case GameManager.gameState.StartCounting:
                    {
                        InterfaceModel.instance.OnButtonPauseClick();
                        break;
                    }
                // Escape does nothing while paused.
                case GameManager.gameState.Pause:
                    {
                        break;
                    }
                case GameManager.gameState.ToDoList:
                    {
                        // In the to-do list state Escape runs the start button handler rather than
                        // going back.
                        InterfaceModel.instance.OnButtonStartClick();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
	
	}

    bool CheckMainPreloader()
    {
        MainPreloaderScript script = GameObject.FindObjectOfType<MainPreloaderScript>();
        if (script != null)
        {
            
        }
        return false;
    }

    /// <summary>
    /// The checks run in a fixed order: settings view, Fortune, shop window, then the gallery
    /// panels as listed. Only the first open one is closed per press, so stacked popups need one
    /// press each. Returns false when none is open or no GalleryCanvasViewWindows exists.
    /// </summary>
    bool CheckLevels()
    {
        SettingsInspector settings = GameObject.FindObjectOfType<SettingsInspector>();
        if (settings != null && settings.SettingsView.activeSelf)
        {
            settings.OnBackBtnClick();
            return true;
        }
        if (CheckForture())
        {
            return true;
        }
        GalleryCanvasViewWindows viewWindows = GameObject.FindObjectOfType<GalleryCanvasViewWindows>();
        if (viewWindows != null)
        {
            if (CheckShopWindow())
            {
                return true;
            }
            if (viewWindows.fb_beatFriend.activeSelf)
            {
                viewWindows.fb_beatFriend.SetActive(false);
                return true;
            }
            if (viewWindows.fb_ConnectionFailed.activeSelf)
            {
                viewWindows.fb_ConnectionFailed.SetActive(false);
                return true;
            }
            if (viewWindows.fb_ConnectionSuccess.activeSelf)
            {
                viewWindows.fb_ConnectionSuccess.SetActive(false);
                return true;
            }
            if (viewWindows.NoCupsPanel.activeSelf)
            {
                viewWindows.NoCupsPanel.SetActive(false);
                return true;
            }
            if (viewWindows.BuyPackPanel.activeSelf)
            {
                viewWindows.BuyPackPanel.SetActive(false);
                return true;
            }
            if (viewWindows.TurnireOpenedWindow.activeSelf)
            {
                viewWindows.TurnireOpenedWindow.SetActive(false);
                return true;
            }
            if (viewWindows.CongratsPanel.activeSelf)
            {
                viewWindows.CongratsPanel.SetActive(false);
                return true;
            }
            if (viewWindows.fbNewObj.activeSelf)
            {
                viewWindows.fbNewObj.SetActive(false);
                return true;
            }
            if (viewWindows.fbNewObjConnected.activeSelf)
            {
                viewWindows.fbNewObjConnected.SetActive(false);
                return true;
            }
            // The to-do list is closed through CloseToDoList rather than a plain SetActive(false),
            // unlike the panels above.
            if (viewWindows.ToDoAnimator.gameObject.activeSelf)
            {
                viewWindows.CloseToDoList();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks run in this order: Fortune, then the shop window, then the locked-car window; the
    /// first open one is closed.
    /// </summary>
    bool CheckCarSelect()
    {
        if (CheckForture())
        {
            return true;
        }
        if (CheckShopWindow())
        {
            return true;
        }
        CarSelectView carselect = GameObject.FindObjectOfType<CarSelectView>();
        if (carselect != null && carselect.LockedWindow.Window.activeSelf)
        {
            carselect.LockedWindow.Window.SetActive(false);
            return true;
        }
        return false;
    }

    bool CheckShop()
    {
        if (CheckForture())
        {
            return true;
        }
        if (CheckShopWindow())
        {
            return true;
        }
        UIShopView shopView = GameObject.FindObjectOfType<UIShopView>();
        // Dismissing the shop tutorial also sets p_tutorShop to 1 and saves progress before hiding
        // it.
        if (shopView != null && shopView.TutorialGO.activeSelf)
        {
            ProgressManager.instance.tutorial.p_tutorShop = 1;
            ProgressManager.SaveAll();
            shopView.TutorialGO.SetActive(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shared by several checks; returns true only when a ShopWindowView exists and its MainPanel
    /// is active, and closes it with HideMainPanel.
    /// </summary>
    bool CheckShopWindow()
    {
        ShopWindowView svw = GameObject.FindObjectOfType<ShopWindowView>();
        if (svw != null && svw.MainPanel.activeSelf)
        {
            svw.HideMainPanel();
            return true;
        }
        return false;
    }

    bool CheckForture()
    {
        Fortune fortune = GameObject.FindObjectOfType<Fortune>();
        if (fortune != null && fortune.gameObject.activeSelf)
        {
            // Closes the popup by invoking the close button's onClick listeners, so the same
            // handlers run as for a tap.
            fortune.btnClose.onClick.Invoke();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The first press starts the 1.2 second confirmation window; a press inside that window calls
    /// Application.Quit. A press inside the window quits before another coroutine can start, so
    /// confirmations never overlap.
    /// </summary>
    void Escape()
    {
        if (isEscape == true)
        {
            Application.Quit();
        }
        else {
            StartCoroutine(escapeTrueForSeconds(1.2f));
        }
    }

    IEnumerator escapeTrueForSeconds(float delay)
    {
        isEscape = true;
        RateUs.ShowToastNotification("Are you sure you want to quit the game?");
        // Uses unscaledDeltaTime so the window lasts real time even when Time.timeScale is
        // changed. For example, 1.2 drops by each frame's unscaled delta until it reaches 0 or
        // below, and then the flag is cleared.
        while ((delay -= Time.unscaledDeltaTime) > 0)
        {
            yield return null;
        }
        isEscape = false;
    }
}
