/*
 * Checks the hub's social and extra features through their buttons: leaderboard ranks and score
 * posting, achievements, the external link, the more-games menu, the rate prompt, the version
 * title and the animated effects. Social and URL calls show up only as Unity log lines. Tests that
 * check them call Listen after StartGame to collect those lines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SocialTests : GameTest
    {
        private readonly List<string> log = new List<string>();

        private void Listen()
        {
            Application.logMessageReceived += (message, stack, type) => log.Add(message);
        }

        [Fact]
        public void TheLeaderboardShowsASignedInPlayersRankAndTheBoard()
        {
            // Signs in and reports a score of 12 before the game starts, so the leaderboard opens
            // in its signed-in form with rank 1 on both boards.
            Social.localUser.Authenticate((bool success) => { });
            Social.ReportScore(12, "Endless_Light", null);
            StartGame();
            Listen();
            Tap("Canvas/Hub/Social/Ranks_BTN");

            string board = Run("show Canvas/Leaderboard");
            Assert.Contains("WorldRank \"1\"", board);
            Assert.Contains("SocialRank \"1\"", board);
            Assert.Contains("TankName \"机甲 E-102\"", board);

            Tap("Canvas/Leaderboard/LoggedIn/Show");
            Assert.Contains("Social: ShowLeaderboardUI", log);
        }

        [Fact]
        public void TheBestEndlessRunPlayedSignedOutIsPostedWhenThePlayerSignsInOnTheRanks()
        {
            StartGame();
            Listen();
            // The first endless run kills one enemy, then takes 400 damage to end the run. Closing
            // the emergency repair offer and waiting 8 s ends it, and the post fails because the
            // player is signed out.
            Run("tap Canvas/Hub/Modes/Endless", "wait 1", "tap LoadingScreen/OverLay/StartBattle");
            Run("damage Endless/Enemy1 100", "damage Player 400", "tap EndlessUI/EmergencyRepair/Close", "wait 8");
            Assert.Contains("Post score success: False", log);
            // The second run ends with no kill, so the best score of the runs is still the first
            // run's 1.
            Run("tap EndlessFail/EndofEndless/Restart", "wait 1", "tap LoadingScreen/OverLay/StartBattle");
            Run("damage Player 400", "tap EndlessUI/EmergencyRepair/Close", "wait 8");

            Run("tap EndlessFail/EndofEndless/Menu", "wait 1", "tap Canvas/Hub/Social/Ranks_BTN");
            // Signing in from the ranks screen posts that stored best score of 1 and shows rank 1.
            Tap("Canvas/Leaderboard/NotLoggedIn/LogIn");

            Assert.Contains("Social: ReportScore 1 to Endless_Light", log);
            Assert.Contains("Post score success: True", log);
            Assert.Contains("SocialRank \"1\"", Run("show Canvas/Leaderboard"));
        }

        [Fact]
        public void AchievementsAndFacebookButtonsGoThroughSocialAndTheUrl()
        {
            StartGame();
            Listen();

            Tap("Canvas/Hub/Social/Achievements_BTN");
            // The external link button has no in-game effect beyond the OpenURL log line with its
            // page address.
            Tap("Canvas/Hub/Social/Facebook_BTN");

            Assert.Contains("Social: ShowAchievementsUI", log);
            Assert.Contains("OpenURL: https://www.facebook.com/WelbeVel/", log);
        }

        [Fact]
        public void MoreGamesRewritesItsMenuAndOpensTheMoreGamesScreen()
        {
            StartGame();

            string menu = Run("show Canvas/Hub/Menu");
            // Start-up removes the ship shop, gold shop and starter pack entries from the hub menu
            // and relabels the offer. The more-games panel exists only after its button is tapped.
            Assert.DoesNotContain("ShipShop_BTN", menu);
            Assert.DoesNotContain("GoldShop_BTN", menu);
            Assert.DoesNotContain("StarterPacks", menu);
            Assert.Contains("Offer \"获得 黄金\"", menu);
            Assert.Null(Host.Find("MoreGamesScreen/Panel"));

            Tap("Canvas/Hub/Menu/MoreGames/MoreGames_BTN");

            Assert.NotNull(Host.Find("MoreGamesScreen/Panel"));
        }

        [Fact]
        public void RateAndNotNowStoreTheChoiceAndThePromptStaysHidden()
        {
            // AskToRate set to 3 before start-up still leaves the rate screen hidden.
            PlayerPrefs.SetInt("AskToRate", 3);
            StartGame();
            Listen();
            RateScreen rate = Object.FindObjectOfType<RateScreen>();
            Assert.Null(Host.Find("Canvas/RateScreen/Screen"));

            // NotNow sets AskToRate to 0 and turns on the rate button. Rate sets NoRate and opens
            // the store page for the app's identifier.
            rate.NotNow();
            Assert.Equal(0, PlayerPrefs.GetInt("AskToRate", -1));
            Assert.Equal(1, PlayerPrefs.GetInt("ShowRateButton", 0));

            rate.Rate();
            Assert.Equal(1, PlayerPrefs.GetInt("NoRate", 0));
            Assert.Contains("OpenURL: market://details?id=" + Application.identifier, log);
        }

        [Fact]
        public void ALocalisedTextGetsItsReplacement()
        {
            StartGame();

            // The localised title text has the application version placed into it.
            Assert.Contains("Title \"机甲战争 " + Application.version + "\"", Run("show Canvas/Hub/Title"));
        }

        [Fact]
        public void TheEffectsAnimateOverFrames()
        {
            StartGame();
            Image[] stars = Host.Find("Canvas/Hub/Stars").GetComponentsInChildren<Image>();
            Transform bounce = Host.Find("Canvas/Hub/Bounce").transform;
            Material shine = Host.Find("Canvas/Hub/Shine").GetComponent<BlingShaderAnim>().Mat;

            // Bounce sets the scale to 1.05 at once (checked to three decimals). Half a second
            // later it is shrinking back.
            bounce.GetComponent<Bouncing>().Bounce();
            Assert.Equal(1.05f, bounce.localScale.x, 3);
            Host.Run(0.5f);

            // The stars grow one after another, so the first is already smaller than the third.
            // The shine material's _time value has started to rise.
            Assert.True(stars[0].transform.localScale.x < 2f);
            Assert.True(stars[0].transform.localScale.x < stars[2].transform.localScale.x, "the stars start one after another");
            Assert.True(bounce.localScale.x < 1.05f);
            Assert.True(shine.GetFloat("_time") > 0f);
        }
    }
}
