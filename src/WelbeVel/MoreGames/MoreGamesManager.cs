using UnityEngine;

namespace WelbeVel.MoreGames
{
    /// <summary>
    /// The more-games screen: Show opens its panel.
    /// </summary>
    public class MoreGamesManager : Singleton<MoreGamesManager>
    {
        public GameObject Panel;

        public void Show()
        {
            Panel.SetActive(true);
        }
    }
}
