/*
 * Forwards events from the screen fade to the LevelManager: fading finished, music sync, and the
 * door sound with a dialogue-box reset 0.25 s later. It also shows the level number text when
 * coming from the menu. The manager falls back to LevelManager.Instance when none is assigned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{
    public LevelText LevelNumberText;
    public LevelManager Manager;
    public AudioSource ASource;
    public AudioClip DoorSfx;

    // Use this for initialization
    private void Start()
    {
        if (!Manager)
        {
            Manager = LevelManager.Instance;
        }
    }

    public void CallDoorSoundEffect()
    {
        ASource.PlayOneShot(DoorSfx);

        StartCoroutine(Wait());
    }

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so the reset comes after 0.25 s of real time
    /// even if the game's time scale has changed.
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForSecondsRealtime(0.25f);

        Manager.ResetDialogueBox();
    }

    public void FinishedFading()
    {
        Manager.IsPlayingFade();
    }

    public void FinishedFadingTwo()
    {
        Manager.IsPlayingFadeTwo();
    }

    public void SyncronizeMusic()
    {
        Manager.SyncronizeMusicWithScreenFader();
    }

    public void ShowLevelTextFromMenu()
    {
        // The level number text is shown only when PrevIndex is 0.
        if(Manager.PrevIndex == 0)
        {
            LevelNumberText.Activate();
        }
    }
}
