/*
 * Connects game systems through static events, each paired with a raiser method that checks the
 * event for subscribers and invokes it only if there are any, so raising with no listener does
 * nothing. Handlers run synchronously in subscription order before the raiser returns, and an
 * exception in one stops the later ones and reaches the raiser. Enemy raises RegisterEnemy in
 * Start and Pickup on death, which GameStats tallies; Player and PlayerHealth raise
 * PlayerHealthChanged, which Mission and GameStats read. Being static, the events outlive any
 * scene, so a subscriber removes its handlers when disabled, as GameStats does, or it stays
 * referenced and keeps being called.
 */
using System;
using BehaviorDesigner.Runtime;

/// <summary>
/// The static event hub between input, gameplay, menus and saving: each raiser Verb() raises OnVerb.
/// </summary>
public static class EventManager
{
    // Controls
    public static event Action<Action<int>> OnMovementControlSetup;
    public static event Action<int> OnMovementSetupChanged;
    public static event Action<Action<int>> OnRequestRotateControlSetup;
    public static event Action<int> OnRotateControlSetupChanged;

    /// <summary>
    /// The two Get raisers hand a callback to the listeners, which answer by calling it with the
    /// current setting index; with no listener the callback is never called, so the caller must not
    /// depend on getting an answer.
    /// </summary>
    public static void GetMovementControl(Action<int> callback) { if (OnMovementControlSetup != null) OnMovementControlSetup(callback); }
    /// <summary>
    /// The two Set raisers broadcast a newly chosen setting index to every listener.
    /// </summary>
    public static void SetMovementControl(int item) { if (OnMovementSetupChanged != null) OnMovementSetupChanged(item); }
    public static void GetCameraControl(Action<int> callback) { if (OnRequestRotateControlSetup != null) OnRequestRotateControlSetup(callback); }
    public static void SetCameraControl(int item) { if (OnRotateControlSetupChanged != null) OnRotateControlSetupChanged(item); }

    // Pickups and special powers
    public static event Action<PickupType, float> OnPickup;
    public static event Action<SpecialType, int> OnSpecialClick;
    public static event Action<SpecialType, int> OnSpecialUsed;
    public static event Action<Action<SpecialType, int>> OnRequestSpecialAmount;

    /// <summary>
    /// Enemy raises this from its Health's OnDeath, with its DropType, when DropAmount is above 0;
    /// GameStats adds Gold and Cash amounts to its totals and ignores the other types.
    /// </summary>
    public static void Pickup(PickupType type, float amount) { if (OnPickup != null) OnPickup(type, amount); }
    public static void SpecialClicked(SpecialType type, int amount) { if (OnSpecialClick != null) OnSpecialClick(type, amount); }
    /// <summary>
    /// PlayerHealth listens here: for SpecialType.Repair it resets CurrentHealth to StartHealth and
    /// raises PlayerHealthChanged(1); it ignores other types and the amount.
    /// </summary>
    public static void SpecialUsed(SpecialType type, int amount) { if (OnSpecialUsed != null) OnSpecialUsed(type, amount); }

    // Mission choice and scene flow
    public static event Action<int> OnSetCampaign;
    public static event Action<int> OnSetMission;
    public static event Action<int> OnSetSpecialMission;
    public static event Action<SharedInt> OnSetDifficulty;
    public static event Action OnMissionComplete;
    public static event Action OnLoadNextMission;
    public static event Action OnLoadNextSpecialMission;
    public static event Action OnRestartMission;
    public static event Action OnLoadMenu;
    public static event Action OnRestartEndless;

    public static void SetCampain(int item) { if (OnSetCampaign != null) OnSetCampaign(item); }
    public static void SetMission(int item) { if (OnSetMission != null) OnSetMission(item); }
    public static void SetSpecialMission(int item) { if (OnSetSpecialMission != null) OnSetSpecialMission(item); }
    public static void SetDifficulty(SharedInt item) { if (OnSetDifficulty != null) OnSetDifficulty(item); }
    public static void MissionComplete() { if (OnMissionComplete != null) OnMissionComplete(); }
    public static void LoadNextMission() { if (OnLoadNextMission != null) OnLoadNextMission(); }
    public static void LoadNextSpecialMission() { if (OnLoadNextSpecialMission != null) OnLoadNextSpecialMission(); }
    public static void RestartMission() { if (OnRestartMission != null) OnRestartMission(); }
    public static void LoadMenu() { if (OnLoadMenu != null) OnLoadMenu(); }
    public static void RestartEndless() { if (OnRestartEndless != null) OnRestartEndless(); }

    // Input
    public static event Action<UnityEngine.Vector2> OnInput;
    public static event Action<float> OnThrottleInput;
    public static event Action<float> OnBrakeInput;
    public static event Action<float> OnSteeringInput;
    public static event Action<float> OnXAcceleration;
    public static event Action<float> OnYAcceleration;
    public static event Action OnFireInput;
    public static event Action<bool> OnToggleTargeting;

    public static void UpdateInput(UnityEngine.Vector2 input) { if (OnInput != null) OnInput(input); }
    public static void UpdateThrottleInput(float input) { if (OnThrottleInput != null) OnThrottleInput(input); }
    public static void UpdateBrakeInput(float input) { if (OnBrakeInput != null) OnBrakeInput(input); }
    public static void UpdateSteeringInput(float input) { if (OnSteeringInput != null) OnSteeringInput(input); }
    public static void UpdateXAcceleration(float input) { if (OnXAcceleration != null) OnXAcceleration(input); }
    public static void UpdateYAcceleration(float input) { if (OnYAcceleration != null) OnYAcceleration(input); }
    public static void FireInput() { if (OnFireInput != null) OnFireInput(); }
    public static void ToggleTargeting(bool on) { if (OnToggleTargeting != null) OnToggleTargeting(on); }

    // Mission play
    public delegate void GenericDelegate<T>(T item);

    public static event GenericDelegate<UnityEngine.Transform> OnRegisterPlayer;
    /// <summary>
    /// Enemy raises this from Start with its own transform, and GameStats hooks that enemy's
    /// Health.OnDeath here, so an enemy that started while GameStats was not enabled never adds to
    /// UnitsDestroyed.
    /// </summary>
    public static event Action<UnityEngine.Transform> OnRegisterEnemy;
    public static event Action<UnityEngine.Transform> OnRegisterAlly;
    /// <summary>
    /// Carries health as a share of StartHealth. Player sends CurrentHealth / StartHealth after
    /// each hit, so 40 of 100 gives 0.4, and overkill goes below 0: -20 of 100 gives -0.2.
    /// PlayerHealth sends 1 after a Repair special. GameStats clamps the value to 0..1 for
    /// DamageCost, and Mission fails at 0 or below.
    /// </summary>
    public static event Action<float> OnPlayerHealthChanged;
    public static event Action<float> OnPlayerSpeedChanged;
    public static event Action<int> OnWaveStart;
    public static event Action<float, float, string> OnSetObjectiveTimeLimit;
    public static event Action OnHideObjectiveTimeLimit;
    public static event Action<float> OnBoost;
    public static event Action OnFootHitTheFloor;
    public static event Action<float> OnGunsFired;
    public static event Action OnZoomInput;
    /// <summary>
    /// These request events return a value. With several subscribers, only the last handler's
    /// result comes back. The raisers below supply a default when there are no subscribers.
    /// </summary>
    public static event Func<SpecialType, float> OnRequestSpecialDamage;
    public static event Func<UnityEngine.GameObject, UnityEngine.GameObject> OnRequestSpawnProjectile;

    /// <summary>
    /// Player raises this from Start with its transform, after hooking its Health's OnHit.
    /// </summary>
    public static void RegisterPlayer(UnityEngine.Transform player) { if (OnRegisterPlayer != null) OnRegisterPlayer(player); }
    public static void RegisterEnemy(UnityEngine.Transform enemy) { if (OnRegisterEnemy != null) OnRegisterEnemy(enemy); }
    public static void RegisterAlly(UnityEngine.Transform ally) { if (OnRegisterAlly != null) OnRegisterAlly(ally); }
    public static void PlayerHealthChanged(float health) { if (OnPlayerHealthChanged != null) OnPlayerHealthChanged(health); }
    public static void SetObjectiveTimeLimit(float timeLimit, float remainingTime, string description) { if (OnSetObjectiveTimeLimit != null) OnSetObjectiveTimeLimit(timeLimit, remainingTime, description); }
    public static void HideObjectiveTimeLimit() { if (OnHideObjectiveTimeLimit != null) OnHideObjectiveTimeLimit(); }
    public static void DoBoost(float duration) { if (OnBoost != null) OnBoost(duration); }
    /// <summary>
    /// Yields 0 damage when no listener answers.
    /// </summary>
    public static float RequestSpecialDamage(SpecialType type) { return OnRequestSpecialDamage != null ? OnRequestSpecialDamage(type) : 0f; }
    /// <summary>
    /// Yields null when no listener answers, so the caller must check the result before using it.
    /// </summary>
    public static UnityEngine.GameObject RequestSpawnProjectile(UnityEngine.GameObject prefab) { return OnRequestSpawnProjectile != null ? OnRequestSpawnProjectile(prefab) : null; }

    // Mission end
    public static event Action OnMissionFail;
    public static event Action OnShowWinScreen;
    public static event Action OnShowFailScreen;
    public static event Action OnDifficultyCompleted;
    public static event Action<int> OnWaveFailed;

    public static void MissionFail() { if (OnMissionFail != null) OnMissionFail(); }
    public static void ShowWinScreen() { if (OnShowWinScreen != null) OnShowWinScreen(); }
    public static void ShowFailScreen() { if (OnShowFailScreen != null) OnShowFailScreen(); }
    public static void DifficultyCompleted() { if (OnDifficultyCompleted != null) OnDifficultyCompleted(); }
    public static void WaveStart(int wave) { if (OnWaveStart != null) OnWaveStart(wave); }
    public static void WaveFailed(int wave) { if (OnWaveFailed != null) OnWaveFailed(wave); }

    // Endless
    public static event Action<int> OnWaveClear;
    public static event Action OnWaveClearAnimationFinished;
    public static event Action OnWaveFailAnimationFinished;
    public static event Action OnEmergencyRepairShip;
    public static event Action OnPlayerKilled;

    public static void WaveClear(int wave) { if (OnWaveClear != null) OnWaveClear(wave); }
    public static void WaveClearAnimationFinished() { if (OnWaveClearAnimationFinished != null) OnWaveClearAnimationFinished(); }
    public static void WaveFailAnimationFinished() { if (OnWaveFailAnimationFinished != null) OnWaveFailAnimationFinished(); }
    public static void EmergencyRepairShip() { if (OnEmergencyRepairShip != null) OnEmergencyRepairShip(); }
    public static void PlayerKilled() { if (OnPlayerKilled != null) OnPlayerKilled(); }
}
