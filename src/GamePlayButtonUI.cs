/*
 * One component serves the mission and endless-mode buttons, and Type chooses what a click does.
 * Awake first remaps Type from the current run state, for example turning NextMission into
 * CompletedDifficulty on a daily mission or at the last level, and relabels buttons whose
 * VariableState is set. OnClick then acts on the possibly remapped Type by calling EventManager,
 * MenuManager or EndlessManager.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.UI;

[RequireComponent(typeof(UIButton))]public class GamePlayButtonUI : MonoBehaviour
{
    /// <summary>
    /// Unity stores the chosen value as its number, so inserting entries anywhere but the end would
    /// shift the types already set on existing buttons.
    /// </summary>
    public enum ButtonType
    {
        NextMission,
        RestartMission,
        UpradeMenu,
        LoadMenu,

        CompletedDifficulty,
        NextWave,
        QuitEndless,
        ReplayEndless,
		EndEndless,
    }

    public ButtonType Type;

    protected UIButton UIButton;

	/// <summary>
	/// When set, Awake rewrites the child Text of RestartMission and LoadMenu buttons depending on
	/// whether an endless run is active.
	/// </summary>
	public bool VariableState;

    protected virtual void Awake()
    {
        UIButton = GetComponent<UIButton>();

        UIButton.onClick.AddListener(OnClick);

        switch (Type)
        {
            case ButtonType.NextMission:
                // A daily mission has no next mission, so the button completes the difficulty
                // instead; the same happens on the last regular or special mission.
                if (LoadInScenes.Instance.isDailyMission)
                {
                    Type = ButtonType.CompletedDifficulty;
                }
                else
                    if (!LoadInScenes.Instance.isSpecialMission)
                    {
                        int i = LoadInScenes.Instance.CurrentMission;
                        if (i == LevelManager.LastLevelIndex)
                        {
                            Type = ButtonType.CompletedDifficulty;
                        }
                    }
                    else
                    {
                        int i = LoadInScenes.Instance.CurrentSpecialMission;
                        // With five special missions, number 5 is the last one.
                        if (i == LevelManager.LastSpecialMissionIndex)
                        {
                            Type = ButtonType.CompletedDifficulty;
                        }
                    }
                break;
            case ButtonType.RestartMission:
                if (LoadInScenes.Instance.isDailyMission)
                {
                    Type = ButtonType.CompletedDifficulty;
                }
                else
                {
                    // In an endless run the button is turned into EndEndless, so a click ends the
                    // run instead of restarting it; a child Text is needed whenever VariableState
                    // is set.
                    Text t = GetComponentInChildren<Text>();
                    if (VariableState)
                    {
                        if (EndlessManager.Instance != null)
                        {
                            t.text = I2.Loc.ScriptLocalization.Get("Pause Screen/End Run Button");
                            Type = ButtonType.EndEndless;
                        }
                        else
                        {
                            t.text = I2.Loc.ScriptLocalization.Get("Pause Screen/Restart Mission Button");
                        }
                    }
                    break;
                }
                break;
            case ButtonType.UpradeMenu:

                break;
            case ButtonType.LoadMenu:
                // The label names either the endless run or the mission; a child Text is needed
                // whenever VariableState is set.
                Text t1 = GetComponentInChildren<Text>();
                if (VariableState)
                {
                    if (EndlessManager.Instance != null)
                    {
                        t1.text = I2.Loc.ScriptLocalization.Get("Pause Screen/Abort Endless Button");
                    }
                    else
                    {
                        t1.text = I2.Loc.ScriptLocalization.Get("Pause Screen/Abort Mission Button");
                    }
                }
                break;
            case ButtonType.CompletedDifficulty:

                break;
            case ButtonType.NextWave:

                break;
            case ButtonType.QuitEndless:

                break;
            case ButtonType.ReplayEndless:

                break;
            default:
                break;
        }
    }

    protected virtual void OnClick()
    {
        switch (Type)
        {
            case ButtonType.NextMission:
                if (LoadInScenes.Instance.isSpecialMission)
                {
                    int i = LoadInScenes.Instance.CurrentSpecialMission;
                    // On the last special mission, the click does nothing.
                    if (i < LevelManager.LastSpecialMissionIndex)
                    {
                        EventManager.LoadNextSpecialMission();
                    }
                }
                else
                {
                    int n = LoadInScenes.Instance.CurrentMission;
                    // From mission 28 onward, only ship indices 7 to 10 may go on; any other ship
                    // opens the WrongMechMessage menu instead. For example, mission 30 with ship 5
                    // shows the message.
                    if (n >= 28)
                    {
                        int m = Account.Instance.CurrentShipIndex;
                        if (m == 7 || m == 8 || m == 9 || m == 10)
                        {
                            EventManager.LoadNextMission();
                        }
                        else
                        {
                            MenuManager.Instance.OpenMenu("WrongMechMessage", false, true);

                        }
                    }
                    else
                    {
                        EventManager.LoadNextMission();
                    }
                }
                break;
            case ButtonType.RestartMission:
                EventManager.RestartMission();
                break;
            case ButtonType.UpradeMenu:
                // Asks for the Upgrades menu in the GUI scene, then loads the menu.
                MenuManager.OpenMenuInScene("Upgrades", "GUI", null);
                EventManager.LoadMenu();
                break;
            case ButtonType.LoadMenu:
                EventManager.LoadMenu();
                break;
            case ButtonType.CompletedDifficulty:

                EventManager.DifficultyCompleted();
                break;
            case ButtonType.NextWave:

                // Closes the WaveComplete menu before EndlessManager loads the next wave.
                MenuManager.Instance.CloseMenu("WaveComplete");

                EndlessManager.Instance.LoadNextWave();
                break;
            case ButtonType.QuitEndless:

                MenuManager.Instance.OpenMenu("EndofEndless", true, true);
                break;
            case ButtonType.ReplayEndless:
                EventManager.RestartEndless();
                break;
		case ButtonType.EndEndless:
			// Sets time back to normal speed, closes the open menu and passes the current wave to
			// EventManager.WaveFailed.
			Time.timeScale = 1f;
			MenuManager.Instance.CloseCurrentMenu ();
			EventManager.WaveFailed (EndlessManager.Instance.CurrentWave);
			break;
            default:
                break;
        }
    }
}
