/*
 * Registers an Essentials-scene builder that creates, as separate roots, the camera rig, the
 * player, the game stats, the audio manager and the HUD. Each HUD piece is a child object whose
 * component gets labels, bars and buttons from the Build helpers; the briefing first takes its
 * values from a JSON resource. Event components on the HUD drive several pieces: the briefing
 * hides on mission start, and the abort button hides on victory or defeat. Using a power plays a
 * sound through AudioManager.Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Audio;
using WelbeVel.Hud;
using WelbeVel.UI;

namespace Example
{
    /// <summary>
    /// The Essentials scene's mission parts: the game camera, the player's vehicle, the run's
    /// stats, the sound, and the HUD (briefing, dialogue box, objectives, timer, status, boss and
    /// convoy bars, pickup message, special powers, boost and zoom buttons, objective markers,
    /// abort button).
    /// </summary>
    public static class HudScene
    {
        public static void Register()
        {
            World.AddBuilder("Essentials", BuildHud);
        }

        private static void BuildHud(Scene scene)
        {
            GameObject cameraRoot = Build.Root("GameCamera");
            GameCamera gameCamera = cameraRoot.AddComponent<GameCamera>();
            // Targetting goes on the rig root beside GameCamera, not on the child camera.
            gameCamera.targetting = cameraRoot.AddComponent<Targetting>();
            GameObject mainCamera = Build.Obj("MainCamera", cameraRoot);
            mainCamera.tag = "MainCamera";
            // minimumFOV is read right after GameCamera was added, so the camera starts at that
            // component's initial value.
            mainCamera.AddComponent<Camera>().fieldOfView = gameCamera.minimumFOV;
            CameraFx fx = mainCamera.AddComponent<CameraFx>();
            // The boost curve goes from 0 at time 0 up to 1 at 0.5 and back to 0 at 1.
            fx.BoostCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

            GameObject player = Build.Root("Player");
            player.AddComponent<PlayerHealth>().StartHealth = 400f;
            player.AddComponent<Player>();
            Build.Root("GameStats").AddComponent<GameStats>();
            Build.Root("Audio").AddComponent<AudioManager>();

            GameObject hud = Build.Root("HUD");
            hud.AddComponent<CanvasScaler>();

            GameObject briefing = Build.Obj("Briefing", hud);
            MissionBriefing missionBriefing = briefing.AddComponent<MissionBriefing>();
            // FromJsonOverwrite changes only the fields present in the JSON. It runs before the
            // label fields are set, so the assignments below replace any same-named values from
            // the file.
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Briefing").text, missionBriefing);
            missionBriefing.missionName = Build.Label(briefing, "MissionName");
            missionBriefing.missionObjectives = Build.Label(briefing, "Objectives");
            missionBriefing.briefingText = Build.Label(briefing, "BriefingText");
            missionBriefing.hint = Build.Obj("Hint", briefing);
            // The lambda captures briefing, so the briefing hides on OnStart even though the
            // listener is on the HUD object.
            hud.AddComponent<MissionStatusEvent>().OnStart.AddListener(() => briefing.SetActive(false));

            GameObject dialogue = Build.Obj("Dialogue", hud);
            DialogueText dialogueText = dialogue.AddComponent<DialogueText>();
            // Portrait, name, line and Next button are children of Box, so hiding the box hides
            // all of them.
            dialogueText.DialogueBox = Build.Obj("Box", dialogue);
            dialogueText.Portrait = Build.Add<Image>(dialogueText.DialogueBox, "Portrait");
            dialogueText.NameText = Build.Label(dialogueText.DialogueBox, "Name");
            dialogueText.LineText = Build.Label(dialogueText.DialogueBox, "Line");
            dialogueText.NextButton = Build.UIButton(dialogueText.DialogueBox, "Next", "继续");

            GameObject objectives = Build.Obj("Objectives", hud);
            MissionObjectiveUI objectiveUI = objectives.AddComponent<MissionObjectiveUI>();
            objectiveUI.ObjectiveText = Build.Label(objectives, "Header");
            objectiveUI.ObjectiveTextPrefab = Resources.Load<GameObject>("HUD/ObjectiveText");

            GameObject timer = Build.Obj("Timer", hud);
            timer.AddComponent<Image>();
            MissionTimeSliderUI timeSlider = timer.AddComponent<MissionTimeSliderUI>();
            // No start value is passed here, unlike the stats bar and boost cooldown, which pass
            // 0.
            timeSlider.TimeSlider = Build.Fill(timer, "Bar");
            timeSlider.ObjectiveDescriptionText = Build.Label(timer, "Text");

            GameObject status = Build.Obj("Status", hud);
            status.AddComponent<Status>().HealthBar = Build.Fill(status, "Health");

            GameObject boss = Build.Obj("Boss", hud);
            BossSliderUI bossSlider = boss.AddComponent<BossSliderUI>();
            // The boss bar and name sit under HideObject, so hiding it hides both; the convoy bar
            // follows the same pattern with ConvoySliderObj.
            bossSlider.HideObject = Build.Obj("Bar", boss);
            bossSlider.BossSlider = Build.Fill(bossSlider.HideObject, "Health");
            bossSlider.BossName = Build.Label(bossSlider.HideObject, "Name");

            GameObject convoy = Build.Obj("Convoy", hud);
            ConvoyUI convoyUI = convoy.AddComponent<ConvoyUI>();
            convoyUI.ConvoySliderObj = Build.Obj("Bar", convoy);
            convoyUI.ConvoySlider = Build.Fill(convoyUI.ConvoySliderObj, "Health");

            GameObject pickup = Build.Obj("Pickup", hud);
            pickup.AddComponent<PickupMessage>().Message = Build.Label(pickup, "Message");

            GameObject powers = Build.Obj("Powers", hud);
            SpecialPowers specialPowers = powers.AddComponent<SpecialPowers>();
            // Specials gets repair, airstrike and flamethrower in that order.
            specialPowers.Specials.Add(Power(powers, SpecialType.Repair, "维修"));
            specialPowers.Specials.Add(Power(powers, SpecialType.Airstrike, "空袭"));
            specialPowers.Specials.Add(Power(powers, SpecialType.Flamethrower, "火焰喷射器"));
            AudioClip powerSound = Resources.Load<AudioClip>("Audio/Power");
            // The clip is loaded once and captured. The listener ignores the power type, so every
            // use plays the same sound, and AudioManager.Instance must exist when the listener
            // fires.
            powers.AddComponent<PowerUpsEvent>().OnUse.AddListener(type => AudioManager.Instance.PlayOneShot(powerSound));

            UIButton boost = Build.UIButton(hud, "Boost", "加速");
            BoostButton boostButton = boost.gameObject.AddComponent<BoostButton>();
            boostButton.BoostImage = Build.Fill(boost.gameObject, "Cooldown", 0f);
            boostButton.BoostSound = Resources.Load<AudioClip>("Audio/Boost");

            Button zoomButton = Build.Button(hud, "Zoom", "瞄准");
            CameraZoom zoom = zoomButton.gameObject.AddComponent<CameraZoom>();
            // The four lists are paired by index, two entries each: FOV 40 then 25, yaw from -40
            // to 40 then from -20 to 20, zoom 2 then 4, height 4 then 3.
            zoom.zoomtype = CameraZoom.ZoomType.Hybrid;
            zoom.FOVValue = new List<float> { 40f, 25f };
            zoom.YawValue = new List<Vector2> { new Vector2(-40f, 40f), new Vector2(-20f, 20f) };
            zoom.ZoomValue = new List<float> { 2f, 4f };
            zoom.HeightValue = new List<float> { 4f, 3f };
            // Zoom is called on each click of a plain Button, not a UIButton.
            zoomButton.onClick.AddListener(zoom.Zoom);

            Build.Obj("Markers", hud).AddComponent<HudObjective>();

            AbortMission abort = hud.AddComponent<AbortMission>();
            // abortButton is captured by both listeners below, so either end of the mission hides
            // it.
            GameObject abortButton = Build.Button(hud, "Abort", "放弃任务", abort.OnAbortButton).gameObject;
            MissionEndStatusEvent end = hud.AddComponent<MissionEndStatusEvent>();
            end.OnVictory.AddListener(() => abortButton.SetActive(false));
            end.OnDefeat.AddListener(() => abortButton.SetActive(false));

            MissionEndScreenHandler endScreens = hud.AddComponent<MissionEndScreenHandler>();
            // Both end screens start with the false flag.
            endScreens.WinScreen = Build.Obj("MissionComplete", hud, false);
            Build.Label(endScreens.WinScreen, "Text", "胜利");
            endScreens.FailScreen = Build.Obj("MissionFailed", hud, false);
            Build.Label(endScreens.FailScreen, "Text", "失败");
        }

        private static SpecialPowers.Power Power(GameObject parent, SpecialType type, string name)
        {
            // The button's object name is type.ToString(), so each power type names its own
            // button; Infinity starts with the false flag.
            UIButton button = Build.UIButton(parent, type.ToString(), name);
            return new SpecialPowers.Power
            {
                Type = type,
                Button = button,
                Label = Build.Label(button.gameObject, "Count"),
                Infinity = Build.Obj("Infinity", button.gameObject, false)
            };
        }
    }
}
