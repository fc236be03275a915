/*
 * Passes this level's star score thresholds to the LevelManager singleton at Start and checks
 * keyboard input each frame for a three-key sequence. Completing the sequence runs a coroutine
 * that puts a heart sprite on each listed agent, applies their effect three times half a second
 * apart, then speeds up all agents and starts the game. The object destroys itself once the
 * manager reports a win.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Manage Level Score so it can be looped to every level
/// </summary>
public class LevelScore : MonoBehaviour
{
    public int ScoreForThreeStars;
    public int ScoreForTwoStars;
    public int ScoreForOneStar;
    LevelManager LvLManager;
    public NavAgent[] AgentsToCheat;
    bool CheatActivated = false;
    int index = 0;
    string[] CHEATCODE = { "l", "e", "i" };
    public Sprite Heart;
    Coroutine CurCoroutine;
    // Start is called before the first frame update
    void Start()
    {
        if (LevelManager.Instance)
        {
            LevelManager lm = LevelManager.Instance;
            lm.ThreeStarsScore = ScoreForThreeStars;
            lm.TwoStarsScore = ScoreForTwoStars;
            lm.OneStarScore = ScoreForOneStar;
            LvLManager = lm;
        }

    }

    public void Update()
    {
        if (!CheatActivated)
        {
            if (Input.anyKeyDown)
            {
                // A wrong key resets progress and does not count as a new start: after typing l,
                // e, l the index is back at 0, so a fresh l is needed.
                if (Input.GetKeyDown(CHEATCODE[index]))
                {
                    index++;
                }
                else
                {
                    index = 0;
                }
            }
            // DoBlink sets CheatActivated before its first yield, so this starts the coroutine
            // only once.
            if (index == CHEATCODE.Length)
            {
                //do cheat
                CurCoroutine = StartCoroutine(DoBlink());
            }
        }
        // LvLManager stays null when no LevelManager existed at Start, which skips the win check.
        if (LvLManager)
            if (LvLManager.Won)
            {
                Destroy(gameObject);
            }
    }
    IEnumerator DoBlink()
    {
        CheatActivated = true;
        CreateHeart();
        for (int i = 0; i < 3; i++)
        {
            ChangeAgentsColor();
            // This wait uses real time, so the blinking keeps its pace even if the time scale
            // changes.
            yield return new WaitForSecondsRealtime(.5f);
        }
        LvLManager.SpeedUpAllAgents();
        LvLManager.StartGame();
        yield return null;
    }
    public void ChangeAgentsColor()
    {
        foreach (NavAgent AGNT in AgentsToCheat)
        {
            AGNT.ApplyEffect();
        }
    }
    public void CreateHeart()
    {
        foreach (NavAgent AGNT in AgentsToCheat)
        {
            GameObject go = new GameObject();
            go.transform.SetParent(AGNT.transform);
            go.transform.localPosition = new Vector3(1, 1, 0);
            go.transform.localEulerAngles = new Vector3(90, 90, 0);
            go.transform.localScale = new Vector3(2, 2, 2);
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = Heart;
        }
    }
    private void OnDestroy()
    {
        if(CurCoroutine != null)
        {
            StopCoroutine(CurCoroutine);
        }
    }
}
