/*
 * Opens the platform's leaderboard screen through Unity's Social API if the local user is signed
 * in; otherwise it starts sign-in. Callback ignores the sign-in result, so the user must click
 * again afterwards.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using WelbeVel.UI;

[RequireComponent(typeof(UIButton))]
public class ShowLeaderboardsUI : MonoBehaviour
{
    protected UIButton UIButton;

    protected virtual void Awake()
    {
        UIButton = GetComponent<UIButton>();

        UIButton.onClick.AddListener(OnClick);
    }

	protected virtual void OnClick()
    {
       

        if(Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
            Debug.Log("ShowLeaderboardUI");
        }
        else
        {
            Debug.Log("Trying to activate");
			if (Social.localUser != null)
            {
                Debug.Log("Trying to authenticate");
                Social.localUser.Authenticate(Callback);
            }
        }

    }

	void Callback (bool success)
	{
	}
}
