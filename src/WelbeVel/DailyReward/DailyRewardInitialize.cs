/*
 * Opens the daily reward menu after a short delay at most once per run, guarded by a static flag
 * that every instance and scene shares, and then calls a method on the Android activity. Reset
 * clears the flag and closes the menu so it can open again.
 */
using DG.Tweening;
using WelbeVel.Player;
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.DailyReward
{
    public class DailyRewardInitialize : MonoBehaviour
    {
        public DailyRewardsUI DailyRewardsUI;
        /// <summary>
        /// Static, so it survives scene loads; only Reset sets it back to false.
        /// </summary>
        public static bool _showOnlyOnes;
        public float DelayTime = 1f;
        protected Tween _openMenuDelay;

        public virtual void Reset()
        {
            if (_openMenuDelay != null)
            {
                _openMenuDelay.Kill(false);
            }
            _showOnlyOnes = false;
            MenuManager.Instance.CloseMenu(DailyRewardsUI.DailyRewardMenuName);
        }

        protected virtual void Awake()
        {
            if (DailyRewardsUI == null)
            {
                DailyRewardsUI = FindObjectOfType<DailyRewardsUI>();
            }

            if (DailyRewardsUI == null)
            {
                return;
            }

            // The menu opens only when CheckRewardsState is true. It opens after DelayTime (1 s)
            // of unscaled delay, and only if MenuManager still exists then.
            if (!_showOnlyOnes && DailyRewardsUI.CheckRewardsState())
            {
                _showOnlyOnes = true;
                _openMenuDelay = DOVirtual.DelayedCall(DelayTime, () =>
                {
                    if (MenuManager.Instance != null)
                    {
                        MenuManager.Instance.OpenMenu(DailyRewardsUI.DailyRewardMenuName, true, false);
                    }
                }).SetUpdate(true);
            }
			// Runs whether or not the menu was scheduled, but is skipped when no DailyRewardsUI
			// was found.
			ShowPopupWindow();
        }

		private void ShowPopupWindow()
		{
			// Gets the current Android activity from Unity's player class and calls its Java
			// method by name.
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("showPopupWindow");
		}
    }
}
