/*
 * Tracks campaign and special-mission progress across scenes. One persistent instance loads the
 * unlocked counts from SecurePlayerPrefs and the per-level difficulty lists from XML in
 * PlayerPrefs during Start, then updates them as EventManager events arrive. A mission completion
 * notes whether it was the first clear at that difficulty, may unlock the next level, and on a
 * campaign's last level writes a difficulty for every level of that campaign. Campaign boundaries
 * are written out in EventManager_SetCampaign, IsLastLevelOfCampaign and GetCampaignLevels. The
 * static queries read completion flags straight from PlayerPrefs keys built from level and
 * difficulty.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeVel.Serialize;
using WelbeVel.IAP.Products;
using System.Linq;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and read by other objects; later instances never replace it.
	/// </summary>
	public static LevelManager Instance; 
    /// <summary>
    /// Highest playable campaign level, loaded with a default of 1 and raised only by clearing the
    /// current highest one.
    /// </summary>
    int unlockedLevels; 
    int unlockedSpecialMissions; 
    private int currentLevel = 1;
	private int currentSpecialMission = 1;

	public const int LastLevelIndex = 39;
	public const int LastSpecialMissionIndex = 5;

	public int CurrentLevel { get { return this.currentLevel; } }
    public int CurrentSpecialMission { get { return this.currentSpecialMission; } }
    public int UnlockedLevels { get { return unlockedLevels; } }
    public int UnlockedSpecialMissions { get { return unlockedSpecialMissions; } }

	private void Awake()
	{
		if (Instance != null)
		{
			// A later copy is destroyed at once, so the first instance keeps sole ownership of the
			// progress state.
			Destroy(gameObject);
			return;
		}
		Instance = this;
		
		// Passing the component keeps its whole GameObject alive across scene loads.
		DontDestroyOnLoad(Instance);
	}

	void Start()
	{
		// Progress is read in Start, so anything that queries it during another Awake still sees
		// zero counts and empty lists.
		Load ();
		
	}

	void OnEnable()
	{
		// Each subscription is undone in OnDisable, so a disabled or destroyed manager stops
		// receiving events.
		EventManager.OnMissionComplete += EventManager_OnMissionComplete;
		EventManager.OnSetMission += EventManager_SetMission;
		EventManager.OnSetCampaign += EventManager_SetCampaign;
		EventManager.OnSetSpecialMission += EventManager_SetSpecialMission;
	}
	
	void OnDisable()
	{
		EventManager.OnMissionComplete -= EventManager_OnMissionComplete;
		EventManager.OnSetMission -= EventManager_SetMission;
        EventManager.OnSetCampaign -= EventManager_SetCampaign;
        EventManager.OnSetSpecialMission -= EventManager_SetSpecialMission;
    }

	void EventManager_SetCampaign(int item){
        // The item is a zero-based campaign index and picks that campaign's starting level: item 1
        // becomes case 2 and sets level 4, and any other value leaves currentLevel as it was.
        switch(item+1){
            case 1:
                currentLevel = 1;
                break;
            case 2:
                currentLevel = 4;
                break;
            case 3:
                currentLevel = 11;
                break;
            case 4:
                currentLevel = 18;
                break;
            case 5:
                currentLevel = 25;
                break;
            case 6:
                currentLevel = 29;
                break;
            case 7:
                currentLevel = 35;
                break;
             default:
                break;

        }
	}

	public int GetDifficultyUnlocked(int level){
		// Values are a cleared difficulty plus one, and levels past the end of the list have no
		// entry, so both of these cases read as 0.
		if (level < _difficultyUnlocked.Count){
			return _difficultyUnlocked[level];
		}
		return 0;
    }

    public int GetSpecialDifficultyUnlocked(int level)
    {
        if (level < _specialDifficultyUnlocked.Count)
        {
            return _specialDifficultyUnlocked[level];
        }
        return 0;
    }
    /// <summary>
    /// Indexed directly by level number, so entry 0 is only padding; the lists grow by appending
    /// zeros until the needed index exists.
    /// </summary>
    protected List<int> _difficultyUnlocked = new List<int>();
	protected List<int> _specialDifficultyUnlocked = new List<int>();
    protected void Load()
	{
		// The default of 1 leaves the first level or mission open when nothing is saved yet.
		unlockedLevels = SecurePlayerPrefs.GetInt("completedLevel", 1);
        unlockedSpecialMissions = SecurePlayerPrefs.GetInt("completedSpecialMission", 1);
		// Difficulty lists are kept as XML strings in plain PlayerPrefs; a null result becomes an
		// empty list, so later Count and Add calls work.
		_difficultyUnlocked = SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("DifficultyUnlocked",string.Empty)) ?? new List<int>();
		_specialDifficultyUnlocked = SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("SpecialDifficultyUnlocked", string.Empty)) ?? new List<int>();
		

	}

	void EventManager_SetMission(int item){
		currentLevel = item;
	}

    void EventManager_SetSpecialMission(int item) {
        currentSpecialMission = item;
    }

	/// <summary>
	/// -1 means no level was newly completed; DidJustComplete compares the current mission with it.
	/// </summary>
	int lastNewCompletedLevel = -1;
	int lastSpecialMissionCompleted = -1;
	//gets called when game completes a mission
	void EventManager_OnMissionComplete()
	{
        Debug.Log ("Mission Completed debug");
        // Special missions take their own path and leave the campaign counters and lists
        // untouched.
        if (LoadInScenes.Instance.isSpecialMission)
        {
            EventManager_OnSpecialMissionComplete();
            return;
        }
		// Reset on every completion, so a repeat clear leaves the sentinel in place.
		lastNewCompletedLevel = -1;
		//Save mission complete           
        if (PlayerPrefs.GetInt("Completed" + LoadInScenes.Instance.CurrentMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 0) == 0)
        {          
            // The flag is read before it is written further down, so this runs only on the first
            // clear at this difficulty; level 5 on difficulty 2 checks the key
            // Completed5Difficulty2.
            lastNewCompletedLevel = LoadInScenes.Instance.CurrentMission;
        }

        // Only clearing the highest unlocked level advances it: with unlockedLevels at 5, clearing
        // level 5 saves 6, clearing level 3 changes nothing, and 39 is the ceiling.
        if (LoadInScenes.Instance.CurrentMission == unlockedLevels && unlockedLevels < LastLevelIndex)
		{
			//Unlock next level 
			unlockedLevels++;
			SecurePlayerPrefs.SetInt("completedLevel", unlockedLevels);

		}

        PlayerPrefs.SetInt("Completed" + LoadInScenes.Instance.CurrentMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 1);
		// Returns early unless the current mission is the last level of the current campaign.
		UnlockedDifficulty(LoadInScenes.Instance.CurrentMission, (DifficultyType)LoadInScenes.Instance.Difficulty);

		// Counts every completion, repeats included, in the AskToRate key.
		PlayerPrefs.SetInt("AskToRate", PlayerPrefs.GetInt("AskToRate", 0) + 1);

	}

    void EventManager_OnSpecialMissionComplete(){
        Debug.Log("spec Completed debug");
        // Only clearing the highest unlocked special mission unlocks the next one, capped at
        // LastSpecialMissionIndex (5).
        if (LoadInScenes.Instance.CurrentSpecialMission == unlockedSpecialMissions && unlockedSpecialMissions < LastSpecialMissionIndex)
        {
            unlockedSpecialMissions++;
        }
        Debug.Log("Last spec completed" + lastSpecialMissionCompleted);
        Debug.Log("unlockedSpecialMissions" + unlockedSpecialMissions);
        // Written on every special completion, whether or not the count changed.
        SecurePlayerPrefs.SetInt("completedSpecialMission", unlockedSpecialMissions);

        PlayerPrefs.SetInt("CompletedSpecial" + LoadInScenes.Instance.CurrentSpecialMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 1);
        // The special list is indexed by mission number, as the campaign's is by level; the
        // cleared difficulty unlocks the next one of this mission, and no campaign level changes.
        int specialMission = LoadInScenes.Instance.CurrentSpecialMission;
        // Pads with zeros up to the mission's index: with two entries and mission 3, zeros are
        // added at indexes 2 and 3.
        for (int j = _specialDifficultyUnlocked.Count; j < specialMission + 1; j++)
        {
            _specialDifficultyUnlocked.Add(0);
        }
        _specialDifficultyUnlocked[specialMission] = Mathf.Max(_specialDifficultyUnlocked[specialMission], LoadInScenes.Instance.Difficulty + 1);
        PlayerPrefs.SetString("SpecialDifficultyUnlocked", SerializeToString.XmlSerializeToString(_specialDifficultyUnlocked));

        PlayerPrefs.SetInt("AskToRate", PlayerPrefs.GetInt("AskToRate", 0) + 1);
    }

	/// <summary>
	/// The last-level check and the campaign both come from LoadInScenes' current state;
	/// forceUnlock skips the check.
	/// </summary>
	public void UnlockedDifficulty(int level, DifficultyType difficulty, bool forceUnlock = false){

		if (!IsLastLevelOfCampaign(LoadInScenes.Instance.CurrentMission, LoadInScenes.Instance.CurrentCampaign) && !forceUnlock){
			//Not last level, exit
			return;
		}

		//Fill with all levels in campaign
		int[] levels = GetCampaignLevels(LoadInScenes.Instance.CurrentCampaign);

		for (int i = 0; i < levels.Length; i++)
		{

			if (levels[i]+1 > _difficultyUnlocked.Count){
				//Fill up if length is wrong
				for (int j = _difficultyUnlocked.Count; j < (levels[i]+1); j++)
				{
					_difficultyUnlocked.Add(0);
				}
			}
			//Campagin completed save highest difficulty

			if (levels [i] < _difficultyUnlocked.Count){
				// Clearing level 3, the last of campaign 1, on difficulty 0 pads the list to four
				// entries and writes 1 at indexes 1, 2 and 3, replacing whatever they held.
				_difficultyUnlocked[levels[i]] = (int)difficulty + 1;
			}else{
				Debug.LogError("Something went horribly wrong with saving difficulty");
			}


		}
		// The whole list is reserialized and saved after each change.
		PlayerPrefs.SetString("DifficultyUnlocked", SerializeToString.XmlSerializeToString(_difficultyUnlocked));


    }

	/// <summary>
	/// Pads the list for every level of the current campaign, then raises only the given mission's
	/// entry by one, clamped to 0 through 3: 2 becomes 3 and 3 stays 3.
	/// </summary>
	public void UnlockedMissionDifficulty(int mission){
		int[] levels = GetCampaignLevels(LoadInScenes.Instance.CurrentCampaign);
		
		for (int i = 0; i < levels.Length; i++)
		{
			//Fill with all levels in campaign
			if (levels[i]+1 > _difficultyUnlocked.Count){
				//Fill up if length is wrong
				for (int j = _difficultyUnlocked.Count; j < (levels[i]+1); j++)
				{
					_difficultyUnlocked.Add(0);
				}
			}
			//Campagin completed save highest difficulty


			if (levels[i] == mission){
				if (levels [i] < _difficultyUnlocked.Count){
					_difficultyUnlocked[levels[i]] = Mathf.Clamp(_difficultyUnlocked[levels[i]] + 1,0,3);
				}else{
					Debug.LogError("Something went horribly wrong with saving difficulty");
				}
			}
			
			
		}
		PlayerPrefs.SetString("DifficultyUnlocked", SerializeToString.XmlSerializeToString(_difficultyUnlocked));
		
		
	}

	/// <summary>
	/// True only right after OnMissionComplete recorded the current mission as a first clear at its
	/// difficulty.
	/// </summary>
	public bool DidJustComplete(){
		//Check if its the mission that the player just completed
		if (LoadInScenes.Instance.CurrentMission == lastNewCompletedLevel){
			return true;
		}

		return false;
	}

	/// <summary>
	/// A negative argument means the current mission or difficulty from LoadInScenes is used
	/// instead.
	/// </summary>
	public static bool IsLevelCompleted(int level = -1, int difficulty = -1){
		if (LoadInScenes.Instance.isSpecialMission)
        {
            // The level argument is replaced by -1 here, so the current special mission is
            // checked; the difficulty passes through.
            return IsSpecialMissionCompleted(level = -1, difficulty);
        }
		if (level < 0){
			level = LoadInScenes.Instance.CurrentMission;
		}
		if (difficulty < 0){
			difficulty = LoadInScenes.Instance.Difficulty;
		}
        // The flag is 1 only once a completion has set it; a missing key reads as 0.
        return PlayerPrefs.GetInt("Completed" + level + "Difficulty" + difficulty, 0) == 1;
    }

    public static bool IsSpecialMissionCompleted(int level = -1, int difficulty = -1)
    {
        if (level < 0)
        {
            level = LoadInScenes.Instance.CurrentSpecialMission;
        }
        if (difficulty < 0)
        {
            difficulty = LoadInScenes.Instance.Difficulty;
        }
        return PlayerPrefs.GetInt("CompletedSpecial" + level + "Difficulty" + difficulty, 0) == 1;
    }
	public static bool IsLastLevelOfCampaign(int level, int campaign){
		// Each pair is the final entry of that campaign's GetCampaignLevels array.
		if (campaign == 1 && level == 3 ||
			campaign == 2 && level == 10 ||
			campaign == 3 && level == 17 ||
			campaign == 4 && level == 24 ||
			campaign == 5 && level == 28 ||
			campaign == 6 && level == 35 ||
			campaign == 7 && level == LastLevelIndex)
		{
			return true;
		}
		return false;
	}
    public static bool IsLastLevel(int level)
    {
        if (level >= LastLevelIndex)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lists the level numbers of campaigns 1 to 7. Any other number logs an error and returns an
    /// empty array, so the callers' loops do nothing but the difficulty list is still saved.
    /// </summary>
    public static int[] GetCampaignLevels(int campaign)
    {
        if (campaign == 1)
        {
            return new int[] { 1, 2, 3 };
        }
        if (campaign == 2)
        {
            return new int[] { 4, 5, 6, 7, 8, 9, 10 };
        }
        if (campaign == 3)
        {
            return new int[] { 11, 12, 13, 14, 15, 16, 17 };
        }
        if (campaign == 4)
        {
            return new int[] { 18, 19, 20, 21, 22, 23, 24 };
        }
        if (campaign == 5)
        {
            return new int[] { 25, 26, 27, 28 };
        }
        if (campaign == 6)
        {
            return new int[] { 29, 30, 31, 32, 33, 34, 35 };
        }
        if (campaign == 7)
        {
            return new int[] { 36, 37, 38, 39, 40, 41, 39 };
        }
        Debug.LogError("No campaign levels could be found");
        return new int[0];
    }
}
