/*
 * Runs a two-slot daily mission menu whose state lives in SecurePlayerPrefs. Awake creates or
 * restores the day's picks, the reset time and the reroll count, then fills both panels through
 * SetMission1 and SetMission2. Update counts down to the stored next UTC midnight and calls
 * RefreshDay once it passes, which redraws both picks and restores three rerolls. StartMission1 or
 * StartMission2 starts the scene loads and hands ProcessSceneLoading to the LoadInScenes
 * singleton, which polls CheckSceneLoaded each frame until the mission scene is present. Each slot
 * keeps its own difficulty, name and loading flag, while the reroll count is shared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using WelbeVel;
using WelbeVel.LoadingScreen;
using UnityEngine.UI;
using WelbeVel.TimeTools;
using WelbeVel.IAP;

public class DailyMissionsHandler : MonoBehaviour
{
	/// <summary>
	/// Pool that both slots draw from. Stored picks are indices into this array, so it must be
	/// non-empty and keep its order between sessions for a saved index to name the same mission.
	/// </summary>
	public MissionDataObject[] missions;
	public Text[] timers;

	MissionDataObject currentMission1;
	MissionDataObject currentMission2;

	int mission1Difficulty;
	int mission2Difficulty;

	string mission1Name;
	string mission2Name;

	/// <summary>
	/// In-memory copy of the "missionRerolls" key, shared by both slots and written back on every
	/// reroll.
	/// </summary>
	int missionRerolls;

	/// <summary>
	/// Next reset moment, the UTC midnight after the day the picks were made, restored from its
	/// ToBinary string.
	/// </summary>
	DateTime tomorrow;
	DateTime currentTime;

	/// <summary>
	/// Set by StartMission1 or StartMission2 and cleared by CheckSceneLoaded once the matching
	/// scene is loaded; ProcessSceneLoading keeps polling while either flag is true.
	/// </summary>
	bool startLoading1;
	bool startLoading2;

	public GameObject refreshText;
	public GameObject missionsCompletedText;

	public GameObject mission1Deactive;
	public GameObject mission2Deactive;

	//Adding input to display correct values upon loading
	[System.Serializable]
	public class Descriptions
	{
		public Text missionName;
		public Text missionDescription;
		public Text missionOverview;
		public Text gold;
		public Text Money;
	}

	public GameObject[] rerollObj;
	public Text[] rerollCounters;

	public Descriptions DescriptionComponentsMission1;
    public Descriptions DescriptionComponentsMission2;

	List<AsyncOperation> asyncOperators = new List<AsyncOperation>();

    private void Update()
    {
		GetGameModeObjectComponent();
		GetGameModeParentObject();

        currentTime = ProtectedTime.GetUTCTime();

		// The parts are not zero-padded, so 5 h 3 min 9 s shows as "5:3:9".
		var timerHours = (tomorrow - currentTime).Hours;
		var timerMinutes = (tomorrow - currentTime).Minutes;
		var timerSeconds = (tomorrow - currentTime).Seconds;


		for (int i = 0; i < timers.Length; i++)
		{
			timers[i].text = timerHours.ToString() + ":" + timerMinutes.ToString() + ":" + timerSeconds.ToString();
		}
		// Positive once the current UTC time is past the stored reset moment; RefreshDay then
		// moves the reset a day ahead, so this fires once per day.
		if (currentTime.Subtract(tomorrow).TotalSeconds > 0)
		{
			RefreshDay();
		}
		// Reroll buttons are hidden here every frame once the count reaches zero; RefreshDay is
		// the only place that shows them again.
		if (missionRerolls <= 0)
		{
			for (int i = 0; i < rerollObj.Length; i++)
			{
				rerollObj[i].SetActive(false);
			}
		} 
		// With both completion overlays off, neither the refresh hint nor the all-done text
		// applies.
		if (!mission1Deactive.activeSelf && !mission2Deactive.activeSelf)
		{
			missionsCompletedText.SetActive(false);
			refreshText.SetActive(false);
		}
	}

	// Run by ProcessSceneLoading on LoadInScenes, since this menu goes with the GUI scene.
	private void CheckSceneLoaded()
	{
		// Each flag's loop compares every loaded scene's name with the name StartMission stored. A
		// match hands control to the loading screen and marks the run as a daily mission, and
		// clearing the flag ends the ProcessSceneLoading loop.
		if (startLoading1 == true)
		{			
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				if (SceneManager.GetSceneAt(i).name == mission1Name)
				{
					Singleton<LoadInScenes>.Instance.CanStartGame = true;
					Singleton<LoadingScreen>.Instance.LoadingReady(true);
					startLoading1 = false;
					Singleton<LoadInScenes>.Instance.isSpecialMission = false;
					Singleton<LoadInScenes>.Instance.isDailyMission = true;
				}
			}
		}
		if (startLoading2 == true)
		{
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				if (SceneManager.GetSceneAt(i).name == mission2Name)
				{
					Singleton<LoadInScenes>.Instance.CanStartGame = true;
					Singleton<LoadingScreen>.Instance.LoadingReady(true);
					startLoading2 = false;
					Singleton<LoadInScenes>.Instance.isSpecialMission = false;
					Singleton<LoadInScenes>.Instance.isDailyMission = true;
				}
			}
		}
		
    }

	private void GetGameModeObjectComponent()
	{
		// Runs every frame from Update. GetComponentsInChildren skips inactive objects by default,
		// so once these two objects are switched off they are no longer returned, though the whole
		// subtree is still walked each call.
		Transform[] objects = transform.parent.GetComponentsInChildren<Transform>();

		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i].name == "FreeStuff (2)")
			{
				objects[i].gameObject.SetActive(false);
			}

			if (objects[i].name == "FreeStuff (1)")
			{
				objects[i].gameObject.SetActive(false);
			}
		}
	}	
	
	
	private void GetGameModeParentObject()
	{
		// Same search one level higher, over the grandparent's whole subtree; it needs a
		// grandparent transform to exist.
		Transform[] objects = transform.parent.parent.GetComponentsInChildren<Transform>();

		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i].name == "FreeStuff (2)")
			{
				objects[i].gameObject.SetActive(false);
			}

			if (objects[i].name == "FreeStuff (1)")
			{
				objects[i].gameObject.SetActive(false);
			}
		}
	}



	void Awake()
    {
		// Captured before any reset so the day-passed check below compares against the stored
		// reset moment.
		currentTime = ProtectedTime.GetUTCTime();

		// An empty "tomorrow" key marks a first run, and every daily key is seeded with three
		// rerolls and two random picks. Example: at 14:30 UTC, adding a day and taking .Date gives
		// 00:00 of the next day, 9.5 hours away.
		if (string.IsNullOrEmpty(SecurePlayerPrefs.GetString("tomorrow", string.Empty)))
        {
			DateTime todayUTC = ProtectedTime.GetUTCTime();
			DateTime tomorrowUTC = todayUTC.AddDays(1);
			DateTime tomorrowUTCNoTimeStamp = tomorrowUTC.Date;
			var tomorrowString = tomorrowUTCNoTimeStamp.ToBinary().ToString();

			SecurePlayerPrefs.SetString("tomorrow", tomorrowString);
			SecurePlayerPrefs.SetInt("missionRerolls", 3);
			SecurePlayerPrefs.SetInt("dailyMission1Completed", 0);
			SecurePlayerPrefs.SetInt("dailyMission2Completed", 0);

			// Random.Range with ints excludes the upper bound, so picks run from 0 to
			// missions.Length - 1.
			SecurePlayerPrefs.SetInt("dailyMission1Number", UnityEngine.Random.Range(0, missions.Length));
			SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));
        }

		var tomorrow = SecurePlayerPrefs.GetString("tomorrow", string.Empty);
		Int64 tomorrowLongValue = Convert.ToInt64(tomorrow);
		this.tomorrow = DateTime.FromBinary(tomorrowLongValue);
		missionRerolls = SecurePlayerPrefs.GetInt("missionRerolls", 0);
		for (int i = 0; i < rerollCounters.Length; i++)
		{
			rerollCounters[i].text = missionRerolls.ToString();
		}
		
        // A positive difference means the reset moment passed while the game was closed.
        // RefreshDay then clears the completion flags, so the checks below see a fresh day.
        var DateDifference = currentTime.Subtract(this.tomorrow);

        if (DateDifference.TotalSeconds > 0)
        {
			RefreshDay();

			Debug.Log("The day has passed :" + DateDifference);
		}

		// A completion flag is 1 after that mission was finished; a finished slot shows its
		// overlay and the refresh hint.
		if (SecurePlayerPrefs.GetInt("dailyMission1Completed",0) == 1)
		{
			refreshText.SetActive(true);
			mission1Deactive.SetActive(true);
		}
		if (SecurePlayerPrefs.GetInt("dailyMission2Completed", 0) == 1)
		{
			refreshText.SetActive(true);
			mission2Deactive.SetActive(true);
		}
		// With both slots done, the refresh hint stays only while rerolls remain; otherwise the
		// all-done text replaces it.
		if (SecurePlayerPrefs.GetInt("dailyMission1Completed", 0) == 1 && SecurePlayerPrefs.GetInt("dailyMission2Completed", 0) == 1)
		{
            if (missionRerolls > 0)
            {
				refreshText.SetActive(true);
				missionsCompletedText.SetActive(false);
            }
            else
			{
				refreshText.SetActive(false);
				missionsCompletedText.SetActive(true);
				mission1Deactive.SetActive(true);
				mission2Deactive.SetActive(true);
            }
		}

        SetMission1(SecurePlayerPrefs.GetInt("dailyMission1Number", 0));

		// Only one re-draw is made, and its result is kept whatever it is; mission 1's panel is
		// already filled at this point.
		if (SecurePlayerPrefs.GetInt("dailyMission1Number", 0) == SecurePlayerPrefs.GetInt("dailyMission2Number", 0))
        {
			SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));
		};

		SetMission2(SecurePlayerPrefs.GetInt("dailyMission2Number", 0));

        GetMissionData();

	}
	
	
	 private void GetMissionData()
	{
		// Walks this object's active descendants and replaces the text on children named "Mission"
		// and "Unlock difficulty" with fixed strings; each needs a Text among its children.
		Transform[] objects = transform.GetComponentsInChildren<Transform>();
		
		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i].name == "Mission") //type Text
			{
				string Mission; 
				Mission = objects[i].GetComponentInChildren<Text>().text;
				objects[i].GetComponentInChildren<Text>().text = Mission.Replace("MISSION", "任务");

			}			
			if (objects[i].name == "Unlock difficulty") //type Text
			{
				objects[i].GetComponentInChildren<Text>().text = "开始任务";

			}

		}
	}


	void SetMission1(int mission)
    {
		// The index comes from prefs and must be below missions.Length.
		currentMission1 = missions[mission];

		DescriptionComponentsMission1.missionName.text = currentMission1.SubTitle;
        DescriptionComponentsMission1.missionDescription.text = currentMission1.Description;

		int currentCash = 0;
		int currentScrap = 0;
		// The panel shows difficulty 0 rewards until a difficulty is chosen. Cash is doubled for
		// display, so a reward of 150 shows as 300, while scrap goes unchanged into the gold
		// field.
		currentMission1.GetReward(0, out currentCash, out currentScrap);
		currentCash *= 2;

        DescriptionComponentsMission1.gold.text = currentScrap.ToString();        
		DescriptionComponentsMission1.Money.text = currentCash.ToString();
	}

	void SetMission2(int mission)
	{
		currentMission2 = missions[mission];

		DescriptionComponentsMission2.missionName.text = currentMission2.SubTitle;
        DescriptionComponentsMission2.missionDescription.text = currentMission2.Description;

		int currentCash = 0;
		int currentScrap = 0;
		currentMission2.GetReward(0, out currentCash, out currentScrap);
		currentCash *= 2;

		DescriptionComponentsMission2.gold.text = currentScrap.ToString();        
		DescriptionComponentsMission2.Money.text = currentCash.ToString();
	}


	/// <summary>
	/// Stores the chosen difficulty for StartMission1 and redraws the doubled rewards the same way
	/// SetMission1 does.
	/// </summary>
	public void SetMission1Difficulty(int difficulty)
    {
		mission1Difficulty = difficulty;

		int currentCash = 0;
		int currentScrap = 0;
		currentMission1.GetReward(difficulty, out currentCash, out currentScrap);
		currentCash *= 2;

		DescriptionComponentsMission1.gold.text = currentScrap.ToString();
		DescriptionComponentsMission1.Money.text = currentCash.ToString();
	}

	public void SetMission2Difficulty(int difficulty)
	{
		mission2Difficulty = difficulty;

		int currentCash = 0;
		int currentScrap = 0;
		currentMission2.GetReward(difficulty, out currentCash, out currentScrap);
		currentCash *= 2;

		DescriptionComponentsMission2.gold.text = currentScrap.ToString();
		DescriptionComponentsMission2.Money.text = currentCash.ToString();
	}

	public void StartMission1()
    {
		// The slot number tells LoadInScenes which daily mission is running.
		Singleton<LoadInScenes>.Instance.dailyMissionNumber = 1;
		Singleton<Account>.Instance.SaveShipIndex();

		mission1Name = currentMission1.name;		


		// The mission number is read from the last two characters of the asset name, e.g. "…07"
		// gives 7. For a leading zero, that zero is removed from the name so it matches the loaded
		// scene name checked in CheckSceneLoaded.
		var missionNumber = mission1Name.Substring(mission1Name.Length - 2);

		if (missionNumber.StartsWith("0"))
        {
			mission1Name = mission1Name.Remove(mission1Name.Length - 2, 1);
		}

		// Parses the untrimmed two characters, so the asset name needs at least two characters and
		// its last two must be digits for Substring and int.Parse to succeed.
		int missionLevel = int.Parse(missionNumber);
		MissionBriefing.SetMissionLevel(missionLevel);

		EventManager.SetMission(missionLevel);
		EventManager.SetDifficulty(mission1Difficulty);

        // Stops every running DOTween tween before the menu scene is replaced.
        DOTween.KillAll();

		asyncOperators.Clear();

		// The level picks the base scene, loaded in Single mode: up to 28 loads Level_Scene, 29 to
		// 35 loads CampaignBulge and anything higher loads CampaignBaltics. The additive scenes
		// follow, ending with "Mission" plus the level without a leading zero, e.g. "Mission7".
		if (missionLevel <= 28)
        {
			asyncOperators.Add(SceneManager.LoadSceneAsync("Level_Scene", LoadSceneMode.Single));
		}
		else if (missionLevel <= 35)
		{
			asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignBulge", LoadSceneMode.Single));
		}
		else
		{
			asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignBaltics", LoadSceneMode.Single));
		}

		asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));

		asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));

		asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));

		asyncOperators.Add(SceneManager.LoadSceneAsync("Mission" + missionLevel, LoadSceneMode.Additive));

		Singleton<LoadInScenes>.Instance.ShowAdvertisement = false;

		// CheckSceneLoaded checks this flag to spot when "Mission"+number has loaded.
		startLoading1 = true;

		// The Single load unloads this menu, so the wait runs on the lasting LoadInScenes.
		Singleton<LoadInScenes>.Instance.StartCoroutine(ProcessSceneLoading());
    }

	public void StartMission2()
	{
        Singleton<LoadInScenes>.Instance.dailyMissionNumber = 2;
		Singleton<Account>.Instance.SaveShipIndex();

		// Same sequence as StartMission1 for the second slot, using its own difficulty and loading
		// flag.
		mission2Name = currentMission2.name;

		
		var missionNumber = mission2Name.Substring(mission2Name.Length - 2);

		if (missionNumber.StartsWith("0"))
		{
			mission2Name = mission2Name.Remove(mission2Name.Length - 2, 1);
		}

		int missionLevel = int.Parse(missionNumber);
		MissionBriefing.SetMissionLevel(missionLevel);

		EventManager.SetMission(missionLevel);
		EventManager.SetDifficulty(mission2Difficulty);

		DOTween.KillAll();

		asyncOperators.Clear();

		if (missionLevel <= 28)
		{
			asyncOperators.Add(SceneManager.LoadSceneAsync("Level_Scene", LoadSceneMode.Single));
		}
		else if (missionLevel <= 35)
		{
			asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignBulge", LoadSceneMode.Single));
		}
		else
		{
			asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignBaltics", LoadSceneMode.Single));
		}

		asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));

		asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));

		asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));

		asyncOperators.Add(SceneManager.LoadSceneAsync("Mission" + missionLevel, LoadSceneMode.Additive));

		Singleton<LoadInScenes>.Instance.ShowAdvertisement = false;

		startLoading2 = true;

		Singleton<LoadInScenes>.Instance.StartCoroutine(ProcessSceneLoading());
	}
	private IEnumerator ProcessSceneLoading()
	{

		// Picks which loading screen to show. The loop then yields before each poll, so the first
		// check runs one frame after the loads start.
		if (Singleton<Account>.Instance.CanShowAd)
		{
			Singleton<LoadingScreen>.Instance.LoadFake(true);
		}
		else
		{
			Singleton<LoadingScreen>.Instance.ShowLoadingScreen();
		}

		while (startLoading1 || startLoading2)
		{
			yield return null;
			CheckSceneLoaded();
		}
	}

	public void WatchAdForRefresh(int i)
    {
	}

	public void RefreshMission1()
    {
        // There is no lower bound here; Update hides the buttons that lead to this once the count
        // reaches zero.
        missionRerolls -= 1;

        for (int i = 0; i < rerollCounters.Length; i++)
        {
            rerollCounters[i].text = missionRerolls.ToString();
        }

        SecurePlayerPrefs.SetInt("missionRerolls", missionRerolls);
        SecurePlayerPrefs.SetInt("dailyMission1Completed", 0);
        mission1Deactive.SetActive(false);
        // The new pick draws from the whole pool, so it can equal the old pick or the other slot's
        // pick.
        SecurePlayerPrefs.SetInt("dailyMission1Number", UnityEngine.Random.Range(0, missions.Length));

        SetMission1(SecurePlayerPrefs.GetInt("dailyMission1Number", 0));
    }
	public void RefreshMission2()
    {
		missionRerolls -= 1;

		for (int i = 0; i < rerollCounters.Length; i++)
		{
			rerollCounters[i].text = missionRerolls.ToString();
		}

		SecurePlayerPrefs.SetInt("missionRerolls", missionRerolls);
		SecurePlayerPrefs.SetInt("dailyMission2Completed", 0);
		mission2Deactive.SetActive(false);
		SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));

		SetMission2(SecurePlayerPrefs.GetInt("dailyMission2Number", 0));
	}
	

	/// <summary>
	/// Starts a new day: new picks, cleared flags, a reset time at the next UTC midnight, and 3
	/// rerolls with their buttons shown again.
	/// </summary>
	public void RefreshDay()
	{
		// Both slots are redrawn and cleared, with the same single re-draw for a clash as in
		// Awake.
		SecurePlayerPrefs.SetInt("dailyMission1Completed", 0);
        SecurePlayerPrefs.SetInt("dailyMission1Number", UnityEngine.Random.Range(0, missions.Length));
		SecurePlayerPrefs.SetInt("dailyMission2Completed", 0);
		SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));

		if (SecurePlayerPrefs.GetInt("dailyMission1Number", 0) == SecurePlayerPrefs.GetInt("dailyMission2Number", 0))
		{
			SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, missions.Length));
		};

		SetMission1(SecurePlayerPrefs.GetInt("dailyMission1Number", 0));
		SetMission2(SecurePlayerPrefs.GetInt("dailyMission2Number", 0));

		mission1Deactive.SetActive(false);
		mission2Deactive.SetActive(false);

		refreshText.SetActive(false);
		missionsCompletedText.SetActive(false);

		DateTime todayUTC = ProtectedTime.GetUTCTime();
		DateTime tomorrowUTC = todayUTC.AddDays(1);
		DateTime tomorrowUTCNoTimeStamp = tomorrowUTC.Date;
		var tomorrowString = tomorrowUTCNoTimeStamp.ToBinary().ToString();

		SecurePlayerPrefs.SetString("tomorrow", tomorrowString);
		// Reads the value back from prefs and parses it, so the in-memory reset time matches what
		// Awake restores next session.
		var tomorrowString2 = SecurePlayerPrefs.GetString("tomorrow", string.Empty);
		this.tomorrow = DateTime.FromBinary(Convert.ToInt64(tomorrowString2));

		SecurePlayerPrefs.SetInt("missionRerolls", 3);
		missionRerolls = 3;
		for (int i = 0; i < rerollCounters.Length; i++)
		{
			rerollCounters[i].text = missionRerolls.ToString();
		}
		
		for (int i = 0; i < rerollObj.Length; i++)
		{
			rerollObj[i].SetActive(true);
		}
	}
}
