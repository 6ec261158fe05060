/*
 * End-to-end tests that drive the game through the GameTest helpers and then check
 * Account.Instance, PlayerPrefs, EventManager events and the text dumps that Run("show ...")
 * returns. StartGame begins a session, Tap presses objects by hierarchy path, Host sends pointer
 * events and advances frames, and Restart is followed by checks of what kept its value. The
 * commander tests buy, refuse and select commanders and show that the outcome survives a restart.
 * The control tests change the settings panel and answer EventManager control requests. The
 * driving tests start campaign 0, mission 1 and read the input events of single frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.UI;
using Xunit;

namespace Game.Tests
{
    public class CommandersTests : GameTest
    {
        /// <summary>
        /// Path prefix of the commander entries; each entry is named Commander plus its index and
        /// has the Gold, Cash, Select and Selected children used below.
        /// </summary>
        private const string List = "Canvas/Commanders/List/";

        /// <summary>
        /// The balances are set after StartGame and before the panel opens, so the entries show
        /// against these amounts; gold maps to HardCurrency and cash to SoftCurrency.
        /// </summary>
        private void OpenCommanders(int gold, int cash)
        {
            StartGame();
            Account.Instance.HardCurrency = gold;
            Account.Instance.SoftCurrency = cash;
            Tap("Canvas/Hub/Commanders_BTN");
        }

        [Fact]
        public void ACommanderIsBoughtWithGoldOrCashSelectedAndStillCurrentAfterARestart()
        {
            OpenCommanders(150, 25000);
            string entry = Run("show " + List + "Commander1");
            // Carriage returns are stripped so the multi-line match holds whichever newline the
            // dump uses; each price sits on the line under its Gold or Cash node.
            Assert.Contains("Gold\n    Text \"50\"", entry.Replace("\r", ""));
            Assert.Contains("Cash\n    Text \"$20,000\"", entry.Replace("\r", ""));
            Assert.Contains("Select (off)", entry);

            // Commander1 is bought with cash and Commander2 with gold: 25000 - 20000 leaves 5000
            // cash, and gold falling from 150 to 30 means Commander2 cost 120 gold.
            Tap(List + "Commander1/Cash");
            Tap(List + "Commander2/Gold");

            Assert.Equal(5000, Account.Instance.SoftCurrency);
            Assert.Equal(30, Account.Instance.HardCurrency);
            entry = Run("show " + List + "Commander1");
            // Once a commander is owned, its entry drops both price nodes and its Select button no
            // longer reads off.
            Assert.DoesNotContain("Gold", entry);
            Assert.DoesNotContain("Cash", entry);
            Assert.DoesNotContain("(off)", entry);

            // Selecting Commander2 makes index 2 current, and the Current panel then shows that
            // commander's name.
            Tap(List + "Commander2/Select");
            Assert.Equal(2, Account.Instance.CurrentCommandorIndex);
            Assert.Contains("Name \"隆美尔\"", Run("show Canvas/Commanders/Current"));

            // After Restart the hub is reopened, and the checks below show what kept its value:
            // the name, the Selected marker moved from Commander0 to Commander2, ownership of
            // index 1 and the 30 gold left.
            Restart();
            Tap("Canvas/Hub/Commanders_BTN");

            Assert.Contains("Name \"隆美尔\"", Run("show Canvas/Commanders/Current"));
            Assert.NotNull(Host.Find(List + "Commander2/Selected"));
            Assert.Null(Host.Find(List + "Commander0/Selected"));
            Assert.True(Account.Instance.ContainsCommandor(1));
            Assert.DoesNotContain("(off)", Run("show " + List + "Commander1"));
            Assert.Equal(30, Account.Instance.HardCurrency);
        }

        [Fact]
        public void TooLittleMoneyShowsTheMessageBoxAndALockedCommanderCannotBeSelected()
        {
            // 199 gold and 59999 cash are too little for Commander3, so each purchase attempt
            // opens the message box instead of charging; OK closes the box before the next
            // attempt.
            OpenCommanders(199, 59999);

            Tap(List + "Commander3/Gold");
            Assert.Contains("没有足够的黄金.", Run("show MenuManager/MessageBox"));
            Tap("MenuManager/MessageBox/OK");
            Tap(List + "Commander3/Cash");
            Assert.Contains("没有足够的钱.", Run("show MenuManager/MessageBox"));
            Tap("MenuManager/MessageBox/OK");
            // Select on an unowned commander has no effect: the current index stays 0, which is
            // the start value, and the button still reads off.
            Tap(List + "Commander3/Select");

            Assert.Equal(199, Account.Instance.HardCurrency);
            Assert.Equal(59999, Account.Instance.SoftCurrency);
            Assert.False(Account.Instance.ContainsCommandor(3));
            Assert.Equal(0, Account.Instance.CurrentCommandorIndex);
            Assert.Contains("Select (off)", Run("show " + List + "Commander3"));
        }

        [Fact]
        public void TheFreeCommanderIsOwnedAndAZeroStatOrPriceIsHidden()
        {
            // Even with no money Commander0 counts as owned, since its Select is not off, and it
            // shows no Gold price.
            OpenCommanders(0, 0);

            string free = Run("show " + List + "Commander0");
            Assert.DoesNotContain("(off)", free);
            Assert.DoesNotContain("Gold", free);
            // The dump must lack AutomaticGuns while Value "+ 5" is present, so the entry leaves
            // that stat out and lists the other stats as "+ n"; the LVL text keeps its rich-text
            // size tag around the level.
            Assert.DoesNotContain("AutomaticGuns", free);
            Assert.Contains("Value \"+ 5\"", free);
            Assert.Contains("PrimaryGun \"机动\"", free);
            Assert.Contains("LVL \"等级<size=30> 5 </size> \"", free);

            // Commander2 is sold for gold only: Gold is present and Cash is absent, and Armor is
            // left out as well.
            string goldOnly = Run("show " + List + "Commander2");
            Assert.Contains("Gold", goldOnly);
            Assert.DoesNotContain("Cash", goldOnly);
            Assert.DoesNotContain("Armor", goldOnly);
            // 1.4 x 5 rounds to 7; 0.6 x 5 is 3.
            Assert.Contains("Value \"+ 7\"", goldOnly);
            Assert.Contains("Value \"+ 3\"", goldOnly);
        }
    }

    public class ControlSettingsTests : GameTest
    {
        private const string Controls = "Canvas/Settings/Controls/";

        /// <summary>
        /// Reads the UIButton of a control under the Controls panel; its Selected flag is what the
        /// exclusive choices below switch.
        /// </summary>
        private static UIButton Button(string name)
        {
            return Host.Find(Controls + name).GetComponent<UIButton>();
        }

        [Fact]
        public void TheSettingsPanelChangesAccountAndShowsItAgainAfterARestart()
        {
            StartGame();
            // This is nullable so that, if OnToggleTargeting is never raised, it stays null and
            // fails Assert.False, which passes only on false.
            bool? targeting = null;
            EventManager.OnToggleTargeting += on => targeting = on;
            var changes = new List<int>();
            EventManager.OnMovementSetupChanged += changes.Add;
            Tap("Canvas/Hub/Settings_BTN");
            // On a fresh start Joystick, Touch and AutoAim are selected and the sensitivity is
            // 0.5.
            Assert.True(Button("Joystick").Selected);
            Assert.True(Button("Touch").Selected);
            Assert.True(Button("AutoAim").Selected);
            Assert.Contains("Sensitivity value=0.5", Run("show " + Controls + "Sensitivity"));
            Tap("Canvas/Settings/Back");
            Tap("Canvas/Hub/Settings_BTN");

            Tap(Controls + "Paddels");
            // The first tap raises OnMovementSetupChanged exactly once, carrying the Paddels
            // value.
            Assert.Equal(new[] { (int)ThrottleType.Paddels }, changes);
            Tap(Controls + "Tilt");
            // Fast sets the sensitivity to 1, and tapping AutoAim switches it off and raises
            // OnToggleTargeting with false.
            Tap(Controls + "Sensitivity/Fast");
            Tap(Controls + "AutoAim");

            Assert.Equal(ThrottleType.Paddels, Account.Instance.MovementControls);
            Assert.Equal(ControlType.Tilt, Account.Instance.RotateControls);
            Assert.Equal(1f, Account.Instance.RotateSensitivity);
            Assert.False(Account.Instance.AutoAim);
            Assert.False(targeting);
            Assert.True(Button("Paddels").Selected);
            Assert.False(Button("Joystick").Selected);

            Restart();
            Tap("Canvas/Hub/Settings_BTN");

            Assert.True(Button("Paddels").Selected);
            Assert.False(Button("Joystick").Selected);
            Assert.True(Button("Tilt").Selected);
            Assert.False(Button("Touch").Selected);
            Assert.Contains("Sensitivity value=1", Run("show " + Controls + "Sensitivity"));
            Assert.False(Account.Instance.AutoAim);
            string controls = Run("show Canvas/Settings/Controls");
            // The Controls dump tags selected buttons with [selected]; AutoAim followed directly
            // by a newline means it is shown as unselected.
            Assert.Contains("Paddels [selected]", controls);
            Assert.Contains("Tilt [selected]", controls);
            Assert.Contains("AutoAim\n", controls.Replace("\r", ""));
            // The camera button's label follows RotateControls, so it reads Tilt after the
            // restart.
            Assert.Contains("\"Tilt\"", Run("show Canvas/Settings/CameraControl"));
        }

        [Fact]
        public void TheCameraControlButtonStepsThroughTheTypesAndWraps()
        {
            StartGame();
            Tap("Canvas/Hub/Settings_BTN");
            // Each tap moves RotateControls to the next type and relabels the button; from Tilt it
            // goes back to Touch.
            Assert.Contains("\"Touch\"", Run("show Canvas/Settings/CameraControl"));

            Tap("Canvas/Settings/CameraControl");
            Assert.Contains("\"Tilt\"", Run("show Canvas/Settings/CameraControl"));
            Assert.Equal(ControlType.Tilt, Account.Instance.RotateControls);

            Tap("Canvas/Settings/CameraControl");
            Assert.Contains("\"Touch\"", Run("show Canvas/Settings/CameraControl"));
            Assert.Equal(ControlType.Touch, Account.Instance.RotateControls);
        }

        [Fact]
        public void TheSliderSavesOnReleaseAndANegativeSensitivityBecomesTheDefault()
        {
            // The negative value is saved before StartGame so that loading sees it; the start
            // replaces it with 0.5 and writes 0.5 back to PlayerPrefs.
            PlayerPrefs.SetFloat("RotateSensitivity", -1f);
            StartGame();
            Tap("Canvas/Hub/Settings_BTN");

            Assert.Contains("Sensitivity value=0.5", Run("show " + Controls + "Sensitivity"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("RotateSensitivity"));

            // A press on Slow at x -50 leaves Account unchanged; only the PointerUp, which here
            // names no object, stores the new value of 0.
            Host.PointerDown(Host.Find(Controls + "Sensitivity/Slow"), new Vector2(-50f, 0f));
            Assert.Equal(0.5f, Account.Instance.RotateSensitivity);
            Host.PointerUp(null, new Vector2(-50f, 0f));
            Assert.Equal(0f, Account.Instance.RotateSensitivity);
        }

        [Fact]
        public void AccountAnswersAndSavesTheControlRequestsAndChanges()
        {
            StartGame();
            var answers = new List<int>();
            // The answers arrive in call order: 1 and 1 at first, 2 and 0 after Combined and Tilt
            // are set, and 2 and 0 again after Restart, so both settings were saved.
            EventManager.GetMovementControl(answers.Add);
            EventManager.GetCameraControl(answers.Add);

            EventManager.SetMovementControl((int)ThrottleType.Combined);
            EventManager.SetCameraControl((int)ControlType.Tilt);
            EventManager.GetMovementControl(answers.Add);
            EventManager.GetCameraControl(answers.Add);
            Restart();
            EventManager.GetMovementControl(answers.Add);
            EventManager.GetCameraControl(answers.Add);

            Assert.Equal(new[] { 1, 1, 2, 0, 2, 0 }, answers);
            Assert.Equal(ThrottleType.Combined, Account.Instance.MovementControls);
        }
    }

    public class DrivingInputTests : GameTest
    {
        private readonly List<float> throttle = new List<float>(), brake = new List<float>(), steering = new List<float>();
        private readonly List<Vector2> input = new List<Vector2>();
        private GameObject joystick;

        private void StartMission()
        {
            StartGame();
            EventManager.SetCampain(0);
            EventManager.SetMission(1);
            LoadInScenes.Instance.StartScenes();
            // One second of host time passes before StartBattle is tapped; the listeners are added
            // only after that, so the lists collect only events from the mission.
            Host.Run(1f);
            Tap("LoadingScreen/OverLay/StartBattle");
            EventManager.OnThrottleInput += throttle.Add;
            EventManager.OnBrakeInput += brake.Add;
            EventManager.OnSteeringInput += steering.Add;
            EventManager.OnInput += input.Add;
            joystick = Host.Find("Controls/Joystick");
        }

        /// <summary>
        /// Presses the joystick at (150, 150) and drags it to (x, y), then clears the lists and
        /// steps one frame, so the lists hold only that frame's input.
        /// </summary>
        private void Press(float x, float y)
        {
            Host.PointerDown(joystick, new Vector2(150f, 150f));
            ExecuteEvents.Execute(joystick, new PointerEventData(EventSystem.current) { position = new Vector2(x, y) }, ExecuteEvents.dragHandler);
            Clear();
            Host.Step();
        }

        private void Clear()
        {
            throttle.Clear(); brake.Clear(); steering.Clear(); input.Clear();
        }

        [Fact]
        public void DraggingTheJoystickDrivesAndLettingGoStops()
        {
            StartMission();
            Assert.NotNull(joystick);

            // The offset from the press point is (30, 40); the expected input (0.6, 0.8) and the
            // throttle of 0.8 equal that offset divided by 50.
            Press(180f, 190f);

            Assert.Contains(new Vector2(0.6f, 0.8f), input);
            Assert.Contains(throttle, t => Mathf.Abs(t - 0.8f) < 0.001f);
            Assert.Contains(steering, s => Mathf.Abs(s - 0.084f) < 0.001f);

            // On the frame after the stick is released, input and steering are zero and no nonzero
            // throttle or brake is reported.
            Host.PointerUp(joystick, new Vector2(180f, 190f));
            Clear();
            Host.Step();

            Assert.Equal(Vector2.zero, input[input.Count - 1]);
            Assert.Equal(0f, steering[steering.Count - 1]);
            Assert.DoesNotContain(throttle, t => t != 0f);
            Assert.DoesNotContain(brake, b => b != 0f);
        }

        [Fact]
        public void TheStickIsClampedToItsRangeHasADeadzoneAndBrakesBackwards()
        {
            StartMission();

            // An offset of 300 along x still gives input (1, 0), so the stick is clamped, and full
            // right steering is 0.3.
            Press(450f, 150f);
            Assert.Contains(steering, s => Mathf.Abs(s - 0.3f) < 0.001f);
            Assert.Contains(new Vector2(1f, 0f), input);

            // An offset of 3 gives zero input, which is the deadzone.
            Press(153f, 150f);
            Assert.Equal(Vector2.zero, input[input.Count - 1]);

            // Pulling 40 below the press point gives a brake of 0.8 (40 / 50) and no throttle.
            Press(150f, 110f);
            Assert.Contains(brake, b => Mathf.Abs(b - 0.8f) < 0.001f);
            Assert.DoesNotContain(throttle, t => t != 0f);
        }

        [Fact]
        public void TheSettingsChooseTheLayoutAndPaddlesDriveWhileAFingerIsDown()
        {
            // Preferences saved before the mission starts choose the paddle layout, so neither the
            // joystick nor the touch panel exists.
            PlayerPrefs.SetInt("MovementControls", (int)ThrottleType.Paddels);
            PlayerPrefs.SetInt("RotateControls", (int)ControlType.Tilt);
            StartMission();
            var tilt = new List<float>();
            EventManager.OnXAcceleration += tilt.Add;
            // The accelerometer's x of 0.3 comes through OnXAcceleration unchanged.
            Input.acceleration = new Vector3(0.3f, 0.4f, -1f);

            Assert.NotNull(Host.Find("Controls/Paddels"));
            Assert.Null(joystick);
            Assert.Null(Host.Find("Controls/TouchPanel"));

            // A touch in Input.Touches counts as a finger down; with it, tapping Throttle and Left
            // gives throttle 1 and steering -1 on the next step.
            Input.Touches.Add(new Touch());
            Tap("Controls/Paddels/Throttle");
            Tap("Controls/Paddels/Left");
            Clear();
            Host.Step();
            Assert.Equal(1f, throttle[throttle.Count - 1]);
            Assert.Equal(-1f, steering[steering.Count - 1]);
            Assert.Equal(0.3f, tilt[tilt.Count - 1]);

            // With no touches left, the next step reports zero throttle and steering, and the
            // Throttle paddle shows as off.
            Input.Touches.Clear();
            Clear();
            Host.Step();
            Assert.Contains("Throttle [off]", Run("show Controls/Paddels"));
            Assert.Equal(0f, throttle[throttle.Count - 1]);
            Assert.Equal(0f, steering[steering.Count - 1]);
        }
    }
}
