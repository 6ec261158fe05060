/*
 * Picks a loading-screen message each time it is enabled: either a localised ad line or a random
 * localised tip that differs from the last one shown. The chance of the ad line grows with each
 * tip shown since the last ad.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LoadingScreenTips : MonoBehaviour
	{
		public Text text;
	    private int adCounter = 0;
		private static string[] Tips = new string[]
		{
			"每天登陆一次游戏，您都会获得每日奖励和每日旋转。", 
			"辅助装备可以让你闯关更容易", 
			"你可以为你的机甲买一个定制的旗子",
			"你可以在商店购买辅助武器，或者在游戏中购买.",
			"你必须完成前一个任务才能继续挑战下一个任务",
			"购买更强的机甲，让你驰骋沙场 ",
			"每个任务有3个难度模式，挑战自己！"
		};

		private static int lastTip = -1;

		void OnEnable ()
		{
		    string text = String.Empty;

            // Random.Range returns 0 to 99, and adCounter counts tips since the last ad. At 0 the
            // chance is 1 in 100, at 1 it is 34 in 100, at 2 it is 67 in 100, and from 3 on the ad
            // always shows.
            if (Random.Range(0, 100) <= 33 * adCounter)
            {
                adCounter = 0;
                text = ScriptLocalization.Get("Loading Screen Tips/Tip Ad");
            }
		    else
		    {
		        adCounter++;
                int index = -1;

                // Draws again until the index differs from lastTip, which is static and so shared
                // by every instance and by GetTip; Tips needs at least two entries for this loop
                // to end.
                while (index == -1 || index == lastTip)
                {
                    index = Random.Range(0, Tips.Length);
                }

                text = ScriptLocalization.Get("Loading Screen Tips/Tip " + index);
                lastTip = index;
            }

			ShowTip(text);

		}


		void ShowTip (string tip) 
		{
			// The text shown is the localised tip picked above.
			this.text.text = tip;
		}

		/// <summary>
		/// Returns the raw array entry, not a localised string, and still advances the shared
		/// lastTip.
		/// </summary>
		public static string GetTip()
		{
			int index = -1;

			while (index == -1 || index == lastTip)
			{
				index = Random.Range(0, Tips.Length);
			}

			lastTip = index;

			return Tips[index];
		}
	}
