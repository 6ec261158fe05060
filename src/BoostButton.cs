/*
 * Button that starts a boost of BoostDuration through EventManager, then locks itself for
 * ResetTime seconds while BoostImage drains from full to empty. OnEnable hooks the click and
 * empties the image, and OnDisable unhooks it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Audio;
using WelbeVel.UI;

[RequireComponent(typeof(UIButton))]
public class BoostButton : MonoBehaviour 
{
	public float BoostDuration = 1.0f;
	public float ResetTime = 5.0f;

	public Image BoostImage;

	[Header("Audio")]
	public AudioClip BoostSound;

	protected UIButton UIButton;

	protected Tween _boost;

	protected void OnEnable()
	{
		UIButton = GetComponent<UIButton>();

		UIButton.onClick.AddListener(OnClick);

		if (BoostImage != null)
		{
			BoostImage.fillAmount = 0.0f;
		}
	}

	protected void OnDisable()
	{
		UIButton.onClick.RemoveListener(OnClick);
	}

	protected void OnClick()
	{
		EventManager.DoBoost(BoostDuration);

		UIButton.Interactable = false;

		if(BoostImage != null)
		{
			BoostImage.fillAmount = 1f;
			// The fill tween and the delayed re-enable below share ResetTime, so the image reaches
			// zero just as the button becomes usable again.
			BoostImage.DOFillAmount(0f, ResetTime);
		}

		// _boost keeps this delayed call, which turns the button back on once ResetTime has
		// passed.
		_boost = DOVirtual.DelayedCall(ResetTime, () => {
			UIButton.Interactable = true;
		});

		Singleton<AudioManager>.Instance.PlayOneShot(BoostSound);
	}
}
