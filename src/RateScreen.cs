using UnityEngine;
using WelbeVel.Analytics;

public class RateScreen : MonoBehaviour
{
    public GameObject Screen;
    public GameObject RateButton;
    void Awake()
    {
        Close();

        RateButton.SetActive(false);

        // NoRate is set to 1 by Rate, after which none of the flags below are checked.
        if (PlayerPrefs.GetInt("NoRate", 0) == 0)
        {
            if (PlayerPrefs.GetInt("ShowRateButton", 0) == 1)
            {
                ShowRateButton();

            }

            if (PlayerPrefs.GetInt("AskToRate", 0) >= 3)
            {
                Screen.gameObject.SetActive(false);
            }
        }  
    }

    void ShowRateButton()
    {

        RateButton.SetActive(false);
        Debug.Log("隐藏RateScreen 01: "  + RateButton.name);


    }
    public void Rate()
    {
        Application.OpenURL("market://details?id=" + vg_interstitial.GBundleId);
        PlayerPrefs.SetInt("NoRate", 1);
        AnalyticsManager.CreateEvent("Social", "Pressed Rate");
        Close();
    }

    public void NotNow()
    {
        // AskToRate drops back below the threshold of 3 tested in Awake.
        PlayerPrefs.SetInt("AskToRate", 0);
        PlayerPrefs.SetInt("ShowRateButton", 1);

        ShowRateButton();

        Close();
    }

    void Close()
    {
        Debug.Log("隐藏RateScreen子对象 02:");
        Screen.gameObject.SetActive(false);
    }
}
