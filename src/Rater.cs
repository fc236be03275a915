/*
 * Shows a rating prompt when the device has network access and records in PlayerPrefs that the
 * player has answered. Choosing to rate also opens the store page in the browser.
 */
using UnityEngine;

/// <summary>
/// Rates the app 
/// </summary>
public class Rater : MonoBehaviour
{
    #region Variables
    public DeactivateCanvas Anim;
    #endregion

    public void ShowAPIRaterFinal()
    {
        // The prompt appears only when Unity reports some form of network reachability.
        if (CheckNetWorkAvailability())
        {
            Anim.gameObject.SetActive(true);
            Anim.SetTrigger("RaterGoDown");
        }
    }

    private void RateAppShow()
    {
        gameObject.SetActive(true);
    }

    private string GetRateUrl()
    {
        string appPackageName = "com.PriteNor.MatchMakerTheVideoGame";
		string StoreInfo = "http://play.google.com/store/apps/details?id=";
        return StoreInfo + appPackageName;
    }

    /// <summary>
    /// The button action for Rate Button
    /// </summary>
    public void RateIt()
    {
        // Storing 1 makes CanShowRateIt return false on later runs, whichever button was pressed.
        PlayerPrefs.SetInt("FirstTimeRater", 1);
		Anim.SetTrigger("RaterGoUp");
        Application.OpenURL(GetRateUrl());
    }

    public void DontRateIt()
    {
        PlayerPrefs.SetInt("FirstTimeRater", 1);

        Anim.SetTrigger("RaterGoUp");
    }

    public bool CanShowRateIt()
    {
        bool canShow = false;

        // GetInt returns 0 for a missing key, so the prompt can show on a fresh install.
        if (PlayerPrefs.GetInt("FirstTimeRater") == 0)
        {
            canShow = true;
            Debug.Log("Ready to Rate");
        }
        
        return canShow;
    }

    [ContextMenu("Reset")]
    public void ResetRateUs()
    {
        // Setting the key back to 0 lets the prompt show again, and the ContextMenu attribute lets
        // this be run from the component's menu in the editor.
        PlayerPrefs.SetInt("FirstTimeRater", 0);
    }

    private bool CheckNetWorkAvailability()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        return true;
    }
}
