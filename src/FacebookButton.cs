/*
 * Opens a fixed Facebook page in the system browser when the attached UIButton is clicked.
 */
using UnityEngine;
using WelbeVel.UI;

[RequireComponent(typeof(UIButton))]
public class FacebookButton : MonoBehaviour
{
    protected UIButton UIButton;

    protected virtual void Awake()
    {
        UIButton = GetComponent<UIButton>();

        UIButton.onClick.AddListener(OnClick);
    }

	protected virtual void OnClick()
	{
		Application.OpenURL("https://www.facebook.com/WelbeVel/");
	}
}
