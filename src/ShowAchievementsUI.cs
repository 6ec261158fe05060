/*
 * Opens the platform's achievements screen through Unity's Social API when the attached UIButton
 * is clicked.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using WelbeVel.UI;

[RequireComponent(typeof(UIButton))]
public class ShowAchievementsUI : MonoBehaviour
{
    protected UIButton UIButton;

    protected virtual void Awake()
    {
        UIButton = GetComponent<UIButton>();

        UIButton.onClick.AddListener(OnClick);
    }

    protected virtual void OnClick()
    {
        Social.ShowAchievementsUI();
    }
}
