/*
 * Makes its button open the more-games screen and, on Awake, rewrites the surrounding menu.
 * GetAllChildren walks every active descendant of the grandparent transform and acts by exact
 * object name: it destroys two shop buttons, sets the child label of several named objects to
 * fixed Chinese text, and deactivates a set of other objects. Any other object with its own Text
 * gets two English words replaced. OnDestroy clears every onClick listener on the button, not only
 * the one added here.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using WelbeVel.UI;

namespace WelbeVel.MoreGames {
	[RequireComponent(typeof(UIButton))]
	public class MoreGamesButtonVGUI : MonoBehaviour {
		/// <summary>
		/// The UI button.
		/// </summary>
		protected UIButton UIButton;
		
		protected virtual void Awake() {
			UIButton = GetComponent<UIButton>();
			UIButton.onClick.AddListener(OnClick);

            GetAllChildren();
		}

		private void GetAllChildren()
		{
            Transform[] transs = this.transform.parent.parent.GetComponentsInChildren<Transform>();
            for (int i = 0; i < transs.Length; i++)
            {
                // The checks form an else-if chain, so each object gets at most one treatment, and
                // the plain-Text fallback applies only to names not matched earlier.
                if (transs[i].name == "ShipShop_BTN" || transs[i].name == "GoldShop_BTN" )
                {
                    // Destroy takes effect at the end of the frame, so the loop still visits these
                    // objects' children, which can be renamed or hidden below.
                    Destroy(transs[i].gameObject);
                }
                else if (transs[i].name == "MISSIONS_BTN")
                {
                    transs[i].GetComponentInChildren<Text>().text = "战斗";
                }
                else if (transs[i].name == "Customization_BTN")
                {
                    transs[i].GetComponentInChildren<Text>().text = "改装";
                }
                else if (transs[i].name == "Upgrades_BTN")
                {
                    transs[i].GetComponentInChildren<Text>().text = "升级";
                }
                else if (transs[i].name == "DailyBTN")
                {
                    transs[i].GetComponentInChildren<Text>().text = "每日奖励";
                }
                else if (transs[i].name == "LVL")
                {
                    // The label becomes fixed text with a rich-text size tag around the number 5.
                    transs[i].GetComponentInChildren<Text>().text = "等级<size=30> 5</size>";
                }
                else if (transs[i].name == "PrimaryGuns")
                {
                    transs[i].GetComponentInChildren<Text>().text = "武器";
                }
                else if (transs[i].name == "Armor")
                {
                    transs[i].GetComponentInChildren<Text>().text = "护甲";
                }
                else if (transs[i].name == "Speed")
                {
                    transs[i].GetComponentInChildren<Text>().text = "机动";
                }
                else if (transs[i].name == "FreeMoneyBTN" || transs[i].name == "GooglePlayService" || transs[i].name == "MoregamesBTN" || transs[i].name == "AchievementsBTN" || transs[i].name == "RateUs" || transs[i].name == "StarterPacks" || transs[i].name == "HouseAd"  || transs[i].name == "GoldMine")
                {
                    transs[i].gameObject.SetActive(false);
                }
                else if (transs[i].GetComponent<Text>() != null)
                {
                    string textContent = transs[i].GetComponent<Text>().text;
                    textContent = textContent.Replace("PURCHASE", "获得");
                    textContent = textContent.Replace("Pack", "黄金");
                    transs[i].GetComponent<Text>().text = textContent;
                }
			}

		}

        protected virtual void OnDestroy() {
			UIButton.onClick.RemoveAllListeners();
		}
		
		public void OnClick() {
			Singleton<MoreGamesManager>.Instance.Show();
		}
	}
}
