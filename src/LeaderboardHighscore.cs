/*
 * Shows the current tank's world and social ranks from Google Play Games and posts endless-mode
 * kill counts. LeaderboardIDs maps tank types to leaderboard IDs, and GetLeaderboardID resolves
 * the ID from the account's current ship for both FetchScore and PostScore. OnEnable picks the
 * logged-in or logged-out panel, resets the rank texts and fetches ranks when authenticated. LogIn
 * leads to the same fetch after a successful sign-in.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using WelbeVel;

public class LeaderboardHighscore : MonoBehaviour
{
    [System.Serializable]
    public class LeaderboardData
    {
        public TankType TankType;
        public string LeaderBoardID;
    }

    public LeaderboardData[] LeaderboardIDs;

    public GameObject NotLoggedInState;
    public GameObject LoggedInState;
    public Text WorldRank;
    public Text SocialRank;
    public Text TankName;

    public bool PostScoreOnStart;

    private void OnEnable()
    {
        var isLoggedIn = Social.localUser.authenticated;
        Debug.Log("Am i logged in? :" + isLoggedIn);

        // Both panels are set on every enable, so the view matches the current sign-in state even
        // if it changed while disabled.
        NotLoggedInState.SetActive(!isLoggedIn);
        LoggedInState.SetActive(isLoggedIn);

        WorldRank.text = "-";
        SocialRank.text = "-";

        TankName.text = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex).UIFriendlyName;

        if (isLoggedIn)
        {
            FetchScore();
        }
    }

    /// <summary>
    /// Resetting here means a later enable shows dashes, not old ranks, until the new fetch
    /// returns.
    /// </summary>
    private void OnDisable()
    {
        WorldRank.text = "-";
        SocialRank.text = "-";
    }

    private void Start()
    {
        if (PostScoreOnStart)
            PostScore();
    }

    public void LogIn()
    {
        Social.localUser.Authenticate(LoggedIn);
        Debug.Log("Log me in");
    }

    private void LoggedIn(bool state)
    {
        // A failed sign-in leaves the logged-out panel showing.
        if (state)
        {
            NotLoggedInState.SetActive(false);
            LoggedInState.SetActive(true);

            FetchScore();
        }
    }

    public void ShowLeaderboard()
    {
        Debug.Log("SHOW");

        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Also called from FetchScore when a locally stored kill count beats the online one; in the
    /// menu, with no EndlessManager, that stored count is posted. The score is still reported with
    /// a null or empty ID; only an error is logged.
    /// </summary>
    private void PostScore()
    {
        Debug.Log("Post Score");
        var LB_ID = GetLeaderboardID();

        if (!Social.localUser.authenticated)
        {
            //if not logged in, also keep the score locally, unless a higher one is kept already.
            SecurePlayerPrefs.SetInt("EndlessKills", Mathf.Max(EndlessManager.Instance.TotalWaveStats.Kills, SecurePlayerPrefs.GetInt("EndlessKills", 0)));
            Debug.Log("!social.localuser.authenticated");
        }

        if (string.IsNullOrEmpty(LB_ID))
        {
            Debug.LogError("Leaderboard ID is empty!");
        }

        Social.ReportScore(EndlessManager.Instance != null ? EndlessManager.Instance.TotalWaveStats.Kills : SecurePlayerPrefs.GetInt("EndlessKills", 0), LB_ID, (bool success) =>
        {
            Debug.Log("Post score success: " + success);
        });
    }

    private string GetLeaderboardID()
    {
        var currentTank = Database.Instance.Tanks[Account.Instance.CurrentShipIndex].TankType;

        // The first entry whose TankType matches wins, and later duplicates are ignored. A tank
        // with no entry gives null, which FetchScore treats as nothing to load.
        for (int i = 0; i < LeaderboardIDs.Length; i++)
        {
            if (currentTank == LeaderboardIDs[i].TankType)
            {
                return LeaderboardIDs[i].LeaderBoardID;
            }
        }

        return null;
    }

    private void FetchScore()
    {
        var LB_ID = GetLeaderboardID();
        Debug.Log("Fetch Score");

        if (string.IsNullOrEmpty(LB_ID))
        {
            Debug.Log("leaderboardId is empty");
            return;
        }

        //Load the global rank
        PlayGamesPlatform.Instance.LoadScores(LB_ID, LeaderboardStart.PlayerCentered, 100, LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime, (LeaderboardScoreData data) =>
            {
                // A rank of 0 is shown as a dash, the same as the reset state.
                WorldRank.text = data.PlayerScore.rank == 0 ? "-" : data.PlayerScore.rank.ToString();

                Debug.Log("Load global rank success");

                var score = SecurePlayerPrefs.GetInt("EndlessKills", 0);
                // A locally kept best that beats the online value is posted. For example, 42
                // stored against 30 online triggers PostScore, which sends the live count instead
                // while an EndlessManager exists.
                if (score > data.PlayerScore.value)
                {
                    PostScore();
                }
            });

        //Load the social rank
        PlayGamesPlatform.Instance.LoadScores(LB_ID, LeaderboardStart.PlayerCentered, 100, LeaderboardCollection.Social,
            LeaderboardTimeSpan.AllTime, (LeaderboardScoreData data) =>
            {
                SocialRank.text = data.PlayerScore.rank == 0 ? "-" : data.PlayerScore.rank.ToString();

                Debug.Log("Load social rank success");
            });
    }
}
