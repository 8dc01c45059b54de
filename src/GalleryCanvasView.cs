/*
 * Builds and runs the level gallery screen: it collects every CellContainer in the scene into a
 * grid indexed by pack and level, routes their clicks to an ILevelsController, and applies the
 * lock, completion and active states pushed in from outside. Init must run before the state calls
 * and AutoScroll, since it fills the grid and finds the parent ScrollRect. Awake separately wires
 * the two car preview buttons and decides from saved progress and PlayerPrefs which preview to
 * show. An endless coroutine pulses the icons of active levels, and finishing pack 2 level 3
 * unlocks the tournament pack once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GalleryCanvasView : MonoBehaviour, ILevelsView
{
    public AnimationCurve IconAnimCurve;
    public float animSpeed = 2f;
    /// <summary>
    /// Sized 6 by 13 so the 1-based pack (1 to 5) and level (1 to 12) numbers from CellContainer
    /// index it directly; row and column 0 stay empty.
    /// </summary>
    private CellContainer[,] cells = new CellContainer[6, 13];

    /// <summary>
    /// Filled by SetActiveLevel and read every frame by AnimateActiveCells; entries are only
    /// appended, never removed.
    /// </summary>
    private List<RectTransform> objectForAnim = new List<RectTransform>();

    [Space(20)]
    public GameObject previewPredatorLocked;
    public GameObject previewPredatorUnLocked;

    [Space(5)]
    public GameObject previewDefenderLocked;
    public GameObject previewDefenderUnLocked;

    private ILevelsController controller;
    private ScrollRect scrollRect;

    public LevelGalleryModel model;

    void Awake()
    {
        previewPredatorUnLocked.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayerPrefs.SetInt("levels_predator_clicked", 1);
            PlayerPrefs.Save();

            GameManager.instance.LoadLevel("CarSelect", true);
        });

        previewDefenderUnLocked.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayerPrefs.SetInt("levels_defender_clicked", 1);
            PlayerPrefs.Save();

            GameManager.instance.LoadLevel("CarSelect", true);
        });

        // The predator preview unlocks once pack 2 level 9 is won either way; its teaser button
        // stays visible only while car 1 is unbought and the button was never pressed, otherwise
        // the whole preview group is hidden.
        if (ProgressManager.instance.levels.Pack(2).Level(9).isFirstPlace || ProgressManager.instance.levels.Pack(2).Level(9).isMissionWin)
        {
            previewPredatorLocked.SetActive(false);

            if (!ProgressManager.instance.game.boughtCars[1] && PlayerPrefs.GetInt("levels_predator_clicked", 0) == 0)
            {
                previewPredatorUnLocked.SetActive(true);
            }
            else
            {
                previewPredatorUnLocked.transform.parent.gameObject.SetActive(false);
            }
        }

        // The defender preview follows the same rule, unlocked by the TournamentWon key existing
        // and tied to car 4.
        if (PlayerPrefs.HasKey("TournamentWon"))
        {
            previewDefenderLocked.SetActive(false);

            if (!ProgressManager.instance.game.boughtCars[4] && PlayerPrefs.GetInt("levels_defender_clicked", 0) == 0)
            {
                previewDefenderUnLocked.SetActive(true);
            }
            else
            {
                previewDefenderUnLocked.transform.parent.gameObject.SetActive(false);
            }

        }
    }

    public void Init(ILevelsController cont)
    {
        scrollRect = this.gameObject.transform.parent.gameObject.GetComponent<ScrollRect>();

        int countCells = 0;
        // Every cell in the scene is registered; two cells with the same pack and level leave only
        // the last one found in the grid.
        foreach (var cell in FindObjectsOfType<CellContainer>())
        {
            countCells++;
            cell.Init(OnLevelClick);
            cells[cell.Pack, cell.Level] = cell;
        }
        this.controller = cont;
        StartCoroutine(AnimateActiveCells());
    }

    public void SetActiveLevel(int pack, int level)
    {
        if (cells[pack, level] != null)
        {
            cells[pack, level].SetActive(true);
            // Each call appends the cell's opened and active transforms, so they start pulsing on
            // the next frame of the animation loop.
            foreach (var item in cells[pack, level].ObjectsForAnimation)
            {
                objectForAnim.Add(item);
            }
        }
        else
        {
            Debug.LogError("cell is null");
        }
    }

    public void SetLevelState(int pack, int level, bool isLocked, bool isComplete, bool star, bool mission)
    {
        if (cells[pack, level] != null)
        {
            cells[pack, level].SetState(isLocked, isComplete, star, mission);

            // Completing pack 2 level 3 opens tournament pack 5 once, gated by TurnireShowed; both
            // saves persist the unlock, the flag and the new active level before the window
            // appears.
            if (pack == 2 && level == 3)
            {
                if (isComplete && !ProgressManager.instance.game.TurnireShowed)
                {
                    ProgressManager.instance.levels.Pack(5).isOpen = true;
                    ProgressManager.instance.levels.Pack(5).Level(1).isOpen = true;
                    AutoScroll(5, 1);
                    ProgressManager.instance.game.TurnireShowed = true;
                    ProgressManager.instance.levels.active_pack = 5;
                    ProgressManager.instance.levels.active_level = 1;

                    ProgressManager.instance.Save(ProgressManager.SaveType.Levels);
                    ProgressManager.instance.Save(ProgressManager.SaveType.Game);

                    model.windowsView.ShowTurnireOpened();
                }
            }
        }
        else
        {
            Debug.LogError("cell [" + pack + "," + level + "]" + "is null");
        }
    }

    public void OnLevelClick(int pack, int level)
    {
        if (controller != null)
        {
            controller.OnLevelClick(pack, level);
        }
        else
        {
            Debug.LogError("controller is null");
        }
    }

    public void LoadlevelPack5(int levelnum)
    {
    }

    public void AutoScroll(int p, int l)
    {
        // Only the pack is clamped; the level must already be a valid column, or the grid lookup
        // throws.
        p = Mathf.Clamp(p, 0, 5);
        float scrollPos = GetLevelIconPosition(p, l);

        if (scrollRect != null)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(scrollPos);
        }
    }

    float GetLevelIconPosition(int pack, int level)
    {
        float minX, maxX;

        minX = cells[1, 5].GetComponent<RectTransform>().localPosition.x;
        maxX = cells[5, 5].GetComponent<RectTransform>().localPosition.x;

        float currPositionIcon = cells[pack, level].GetComponent<RectTransform>().localPosition.x;

        // Maps the icon's x into 0..1 between the level-5 icons of packs 1 and 5: with minX -1000
        // and maxX 1000, an icon at x 0 gives (0 + 1000) / 2000 = 0.5; minX maps to 0 only when it
        // is not positive.
        return (currPositionIcon + Mathf.Abs(minX)) / Vector2.Distance(new Vector2(minX, 0f), new Vector2(maxX, 0f));
    }

    IEnumerator AnimateActiveCells()
    {
        float time = 2f;

        float t = 0f;
        float dir = 1f;

        while (true)
        {
            // t ping-pongs between about 0 and 1, but it can overshoot by one frame's step before
            // the direction flips, so the curve may be sampled slightly outside that range.
            if (t > 1f)
                dir = -1f;
            else if (t < 0f)
                dir = 1f;

            foreach (var item in objectForAnim)
            {
                item.localScale = Vector3.one * IconAnimCurve.Evaluate(t);
            }

            // With animSpeed 2, t advances 2 per second, so one sweep from 0 to 1 takes about half
            // a second.
            t += Mathf.Sign(dir) * Time.deltaTime * animSpeed;
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }

    }
}
