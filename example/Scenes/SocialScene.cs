/*
 * Adds the hub's social and decorative parts when the GUI scene loads. Leaderboard builds the
 * endless leaderboard panel for any parent. BuildSocial uses it for a hidden ranks menu, which the
 * Ranks button opens and its Back button closes by the name Leaderboard. The title is localised
 * first and then has its version placeholder replaced. The rate screen sits on the canvas and the
 * more-games screen on its own root.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.MoreGames;
using WelbeVel.UI;

namespace Example
{
    /// <summary>
    /// The hub's social side: leaderboard, achievements, Facebook and more-games buttons, the rate
    /// screen, the localised title and the menu effects.
    /// </summary>
    public static class SocialScene
    {
        public static void Register()
        {
            World.AddBuilder("GUI", BuildSocial);
        }

        /// <summary>
        /// The endless leaderboard panel: sign-in, the world and social ranks of the current tank's
        /// board and the button that shows the board.
        /// </summary>
        public static LeaderboardHighscore Leaderboard(GameObject parent, bool postScoreOnStart)
        {
            LeaderboardHighscore board = Build.Obj("Leaderboard", parent).AddComponent<LeaderboardHighscore>();
            board.PostScoreOnStart = postScoreOnStart;
            // Three entries, one per tank type, each pointing at its own endless board id.
            board.LeaderboardIDs = new[] {
                new LeaderboardHighscore.LeaderboardData { TankType = TankType.Light, LeaderBoardID = "Endless_Light" },
                new LeaderboardHighscore.LeaderboardData { TankType = TankType.Medium, LeaderBoardID = "Endless_Medium" },
                new LeaderboardHighscore.LeaderboardData { TankType = TankType.Heavy, LeaderBoardID = "Endless_Heavy" }
            };
            board.TankName = Build.Label(board.gameObject, "TankName");
            // Both sign-in state objects are created active here.
            board.NotLoggedInState = Build.Obj("NotLoggedIn", board.gameObject);
            Build.Button(board.NotLoggedInState, "LogIn", "登录", board.LogIn);
            board.LoggedInState = Build.Obj("LoggedIn", board.gameObject);
            board.WorldRank = Build.Label(board.LoggedInState, "WorldRank");
            board.SocialRank = Build.Label(board.LoggedInState, "SocialRank");
            Build.Button(board.LoggedInState, "Show", "排行榜", board.ShowLeaderboard);
            return board;
        }

        private static void BuildSocial(Scene scene)
        {
            GameObject hub = GuiScene.Hub;
            GameObject social = Build.Obj("Social", hub);
            Build.UIButton(social, "Leaderboard_BTN", "排行榜").gameObject.AddComponent<ShowLeaderboardsUI>();
            Build.UIButton(social, "Achievements_BTN", "成就").gameObject.AddComponent<ShowAchievementsUI>();
            Build.UIButton(social, "Facebook_BTN", "Facebook").gameObject.AddComponent<FacebookButton>();
            // Opens the menu by the name Leaderboard, which is the object name that Leaderboard
            // gives its panel.
            Build.Button(social, "Ranks_BTN", "排名", () => MenuManager.Instance.OpenMenu("Leaderboard", false, true));
            // Built on the canvas without posting a score, then hidden until the Ranks button
            // opens it.
            GameObject ranks = Leaderboard(GuiScene.Canvas, false).gameObject;
            ranks.SetActive(false);
            Build.Button(ranks, "Back", "返回", () => MenuManager.Instance.CloseMenu("Leaderboard"));

            // The label's text is the key Hub/Title. The Localize event then calls
            // OnTextLocalised, which is set up to put the app version in place of VERSION.
            Text title = Build.Label(hub, "Title", "Hub/Title");
            ReplaceTextAfterLocalisation replace = title.gameObject.AddComponent<ReplaceTextAfterLocalisation>();
            replace.ReplaceText = "VERSION";
            replace.ReplaceWith = Application.version;
            title.gameObject.AddComponent<Localize>().LocalizeEvent.AddListener(replace.OnTextLocalised);

            BlingShaderAnim shine = Build.Add<Image>(hub, "Shine").gameObject.AddComponent<BlingShaderAnim>();
            shine.Mat = Resources.Load<Material>("Materials/Bling");
            // Sets the Bouncing field rescaleSpeed by name to 5.
            Build.Set(Build.Add<Bouncing>(hub, "Bounce"), "rescaleSpeed", 5f);
            ChildAffector stars = Build.Obj("Stars", hub).AddComponent<ChildAffector>();
            // Three star images are added as children of the affector. It is set to play on awake
            // with clear, white and yellow colours, a scale-from of 2 and a 0.2 delay between
            // children.
            for (int i = 0; i < 3; i++) Build.Add<Image>(stars.gameObject, "Star" + i);
            stars.PlayOnAwake = true;
            stars.ChildDelay = 0.2f;
            stars.StartingColor = Color.clear;
            stars.FlashToColor = Color.white;
            stars.EndColor = Color.yellow;
            stars.ScaleFrom = 2f;
            stars.FlashToDuration = 2f;

            GameObject menu = Build.Obj("Menu", hub);
            GameObject moreGames = Build.Obj("MoreGames", menu);
            Build.UIButton(moreGames, "MoreGames_BTN", "更多游戏").gameObject.AddComponent<MoreGamesButtonVGUI>();
            Build.Button(menu, "ShipShop_BTN", "SHIPS");
            Build.Button(menu, "StarterPacks", "STARTER");
            Build.Button(menu, "GoldShop_BTN", "PURCHASE Pack");
            Build.Label(menu, "Offer", "PURCHASE Pack");
            // A separate root object, not part of the hub; its panel starts hidden.
            GameObject panel = Build.Root("MoreGamesScreen");
            panel.AddComponent<MoreGamesManager>().Panel = Build.Obj("Panel", panel, false);

            RateScreen rate = Build.Obj("RateScreen", GuiScene.Canvas).AddComponent<RateScreen>();
            rate.Screen = Build.Obj("Screen", rate.gameObject);
            // The rate button is an object under Social, not a button on the rate screen.
            rate.RateButton = Build.Obj("RateUs_BTN", social);
            Build.Button(rate.Screen, "Rate", "评价", rate.Rate);
            Build.Button(rate.Screen, "NotNow", "以后再说", rate.NotNow);
        }
    }
}
