/*
 * Relays calls from a UI object to the shared LevelManager, the main menu button animator and this
 * object's own Animator. Start fills in any Manager or Animator reference left unassigned, so the
 * other methods depend on Start having run first. Most methods only forward to the manager or fire
 * fixed trigger names. SetTrigger is the one with logic: it clears every pending trigger before
 * setting the requested one.
 */
using UnityEngine;
using TMPro;

public class DeactivateCanvas : MonoBehaviour
{
    public LevelText LevelNumber;
    public LevelManager Manager;
    public Animator myAnimator;

    void Start()
    {
        if (!Manager)
        {
            Manager = LevelManager.Instance;
        }
        if (!myAnimator)
        {
            myAnimator = GetComponent<Animator>();
        }
    }

    public void CallSettingsMenu()
    {
        // The settings menu opens only when no tutorial is current, so a running tutorial blocks
        // it.
        if (Manager.TManager.GetCurrenTutorial() == null)
        {
            Manager.SettingsMenu.SetActive(true);
            Manager.SettingsAnimator.SetTrigger("SettGoDown");
            Manager.BlackBackgroundAnimator.SetTrigger("FadeOutScreen");
        }
    }

    public void SetTrigger(string Passed)
    {
        // An unknown trigger name or an inactive object returns early, so no triggers are reset
        // for a call that cannot fire.
        if (!HasParameter(Passed, myAnimator)) return;
        if (!myAnimator.gameObject.activeInHierarchy) return;
        if (!myAnimator.enabled) myAnimator.enabled = true;
        // Resetting every trigger first leaves only Passed pending; for example, a 'Go' trigger
        // that was not yet consumed cannot fire after 'GoIdle' is requested.
        foreach (AnimatorControllerParameter param in myAnimator.parameters)
        {
            if (param.type == AnimatorControllerParameterType.Trigger)
            {
                myAnimator.ResetTrigger(param.name);
            }
        }
        myAnimator.SetTrigger(Passed);
    }

    public bool HasParameter(string paramName, Animator animator)
    {
        // The state check uses myAnimator, while the scan uses the animator argument.
        if (!myAnimator.isActiveAndEnabled) return false;
        foreach (AnimatorControllerParameter param in animator.parameters)
        {
            if (param.name == paramName) return true;
        }
        return false;
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void UnPauseGame()
    {
        // With no rules panel open and no menu transition pending, control passes to
        // ActivatePause. If rules are open, the rules panel is brought back instead. Otherwise
        // nothing happens.
        if (Manager.RulesAreOpen == false && Manager.GoingToMenu == false)
        {
            Manager.ActivatePause();
        }
        else if (Manager.RulesAreOpen == true)
        {
            Manager.RulesMenu.SetActive(true);
            Manager.RulesAnimator.SetTrigger("RulesGoDown");
            Manager.BlackBackgroundAnimator.SetTrigger("FadeOutScreen");
        }
    }

    public void ResetWinScreen()
    {
        Manager.WinScreenManager.SetTrigger("GoIdle");
        Manager.NextLevelButton.SetActive(false);
    }

    public void SetBackgroundIndex()
    {
        Manager.SetBlackBackgroundIndex();
    }

    public void ShowLevelNumber()
    {
        LevelNumber.Activate();
    }

    public void ActivatePageOne()
    {
        SetTrigger("Go");
    }

    public void DeactivatePageOne()
    {
        SetTrigger("GoIdle");
    }

    public void AppearButtons()
    {
        // Allowed is set to true before the Appear trigger fires on the same button animator.
        SetAllowedTrue();
        MainMenuManager.Instance.MainMenuUIButtonsAnim.SetTrigger("Appear");
    }

    public void ActivateLastButtons()
    {
        Manager.DoActivationOfEndButtons();
    }

    public void ShowMonkey()
    {
        Manager.TutCompletedGame.AppearMonkey();
    }

    public void FinishMainMenu()
    {
        Manager.TutCompletedGame.FinalImageEvent();
    }

    public void CloseDialogueBox()
    {
        Manager.CloseDialogueBox();
    }

    public void SetAllowedTrue()
    {
        MainMenuManager.Instance.MainMenuUIButtonsAnim.myAnimator.SetBool("Allowed", true);
    }

    public void SetAllowedFalse()
    {
        MainMenuManager.Instance.MainMenuUIButtonsAnim.myAnimator.SetBool("Allowed", false);
    }

    public void ClearScreen()
    {
        Manager.BlackBackgroundAnimator.SetTrigger("FadeInScreen");
    }

    public void DarkScreen()
    {
        Manager.BlackBackgroundAnimator.SetTrigger("FadeOutScreen");
    }
}
