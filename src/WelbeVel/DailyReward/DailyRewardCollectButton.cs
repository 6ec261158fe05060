/*
 * Drives one daily reward slot's look through three states. Setstate switches between the close,
 * open and done objects, plays the matching Animator clip, and shows the claim button only when
 * unlocked and the cross only when collected. OnEnable hooks OnButtonClick to every button, and
 * OnDisable unhooks them and resets the state to None, so the first Setstate after re-enabling
 * always applies. A click acts only in the unlocked state and only with an OnClick handler set.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.IAP;
using WelbeVel.Player;
using WelbeVel.UI;

namespace WelbeVel.DailyReward
{
	public class DailyRewardCollectButton : MonoBehaviour
	{
		[Header("No Animation")]
		public GameObject close;
		public GameObject open;
		public GameObject done;

		[Header("Text")]
		public Text CollectedText;
		public Text ItemNameText;
		public Text ItemAmountText;
		public Text DayText;

		[Header("Image")]
		public Image BlackAndWhiteOverlay;
		public Image LockImage;
		public Image Glow;
		public Image[] Icons;
		public Image Cross;

		[Header("Button")]
		public UIButton[] Buttons;
		public GameObject ClaimButton;

		[Header("Animtion")]
		public Animator Animator;

		public float UnlockDelay { get; set; }
		public Action OnClick;
		public RewardState CurrentState { get { return _currentState; } }
		public int ButtonIndex { get; set; }

		public RewardState _currentState = RewardState.None;
		protected Tween _animTween;
		protected Tween _glowTween;

		/// <summary>
		/// All three state objects must be assigned. If any is missing, state changes leave them
		/// untouched while the animations still play.
		/// </summary>
		private bool Check()
        {
			if(close == null || open == null || done == null)
            {
				return false;
            }
			return true;
        }

		/// <summary>
		/// None has no case, so it leaves the objects as they were.
		/// </summary>
		private void Change(RewardState state)
        {
            switch (state)
            {
				case RewardState.Locked:
					Close();
					break;

				case RewardState.UnLocked:
					Open();
					break;
				case RewardState.Collected:
					Done();
					break;
            }
        }

		private void Close()
        {
			if (!Check()) return;
			close.SetActive(true);
			open.SetActive(false);
			done.SetActive(false);
        }
		
		private void Open()
        {
			if (!Check()) return;
			close.SetActive(false);
			open.SetActive(true);
			done.SetActive(false);
        }

		private void Done()
        {
			if (!Check()) return;
			close.SetActive(false);
			open.SetActive(false);
			done.SetActive(true);
        }

		protected virtual void OnEnable()
		{
			if (Glow != null)
			{
				Glow.gameObject.SetActive(false);
			}

			foreach (var button in Buttons)
			{
				if (button != null)
				{
					button.onClick.AddListener(OnButtonClick);
				}
			}
		}

		protected virtual void OnDisable()
		{
			foreach (var button in Buttons)
			{
				if (button != null)
				{
					button.onClick.RemoveListener(OnButtonClick);
				}
			}

			_currentState = RewardState.None;
		}

		public void Setstate(RewardState state)
		{
			// A repeated state is ignored, which keeps an unlock animation from restarting.
			if (_currentState == state)
			{
				return;
			}
			Change(state);
			// Killing the old tween stops a pending delayed "Unlock" from an earlier call from
			// playing over the new state.
			if (_animTween != null)
			{
				_animTween.Kill(false);
			}

			Animator.StopPlayback();

			switch (state)
			{
				case RewardState.Locked:
					Animator.Play("LockedButtonAnim", -1, 0);
					break;

				case RewardState.UnLocked:
					Animator.Play("LockedButtonAnim", -1, 0);
					// The clip plays after UnlockDelay seconds of unscaled time, so it still runs
					// while timeScale is 0.
					_animTween = DOVirtual.DelayedCall(UnlockDelay, () =>
					{
						Animator.Play("Unlock", -1, 0);
					}).SetUpdate(true);
					break;

				case RewardState.Collected:
					Animator.Play("CollectedButtonAnim", -1, 0);
					break;
			}

			// Staggers the buttons by index, so button 3 gets an offset of 0.6.
			Animator.SetFloat("AnimOffset", ButtonIndex * 0.2f);

			if (ClaimButton != null)
			{
				ClaimButton.SetActive(state == RewardState.UnLocked);
			}

			if (Cross != null)
			{
				Cross.gameObject.SetActive(state == RewardState.Collected);
			}

			_currentState = state;

		}

		public void PlayGlowEffect()
		{
			if (Glow == null)
			{
				return;
			}
			if (_glowTween != null)
			{
				_glowTween.Kill(false);
			}
			Glow.gameObject.SetActive(true);
			// Starts fully transparent, fades to 0.7 alpha in 0.1 s, then back to 0 over 0.75 s
			// and hides, about 0.85 s of unscaled time in all; a new call kills whichever fade is
			// running.
			Glow.color = new Color(1, 1, 1, 0);
			_glowTween = Glow.DOFade(0.7f, 0.1f).SetUpdate(true).OnComplete(() =>
				{
					_glowTween = Glow.DOFade(0, 0.75f).OnComplete(() =>
					{
						Glow.gameObject.SetActive(false);
					}).SetUpdate(true);
				});
		}

		public void SetItemAmountText(string value)
		{
			if (ItemAmountText != null)
			{
				ItemAmountText.text = value;
			}
		}

		public void SetName(string value)
		{
			if (ItemNameText != null)
			{
				ItemNameText.text = value;
			}
		}

		public void SetIcon(Sprite icon, float scale = 1)
		{
			foreach (var item in Icons)
			{
				if (item != null)
				{
					Debug.Log("logo name: " + icon.name);
					item.sprite = icon;
				}
			}
		}

		public void SetDay(int value)
		{
			if (DayText != null)
			{
				// Shows the localized label, a space, then the number.
				DayText.text = I2.Loc.ScriptLocalization.Get("Daily Rewards/Day Button") + " " + value;
			}
		}

        protected void OnButtonClick()
        {
            // Runs the glow, the Claim trigger, OnClick and then the interstitial ad request, in
            // that order.
            if (CurrentState == RewardState.UnLocked)
            {
                if (OnClick != null)
                {
					PlayGlowEffect();
					Animator.SetTrigger("Claim");
					
					OnClick();
					Singleton<IAPManager>.Instance.ShowInterstitialAd();
				}
			}
        }
    }
}
