/*
 * Drives camera feedback from global game events: gun fire and footsteps start a position shake,
 * and a boost event plays a field-of-view curve. Handlers are attached in OnEnable and detached in
 * OnDisable. Each effect kills its own running tween before starting a new one, so repeats restart
 * rather than stack.
 */
using DG.Tweening;
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFx : MonoBehaviour
{
    [Serializable]
    public class ShakeSettings
    {
        public float Duration = 0.5f;
        public float Intensity = 5;
        public int Vibrato = 20;
        public float Randomness = 40;
    }

    public ShakeSettings FiredShake;
    public ShakeSettings WalkShake;

    public AnimationCurve BoostCurve;
    public float FovBoostDuration = 1f;
    public float FovMax = 90;
    public float FovMin = 60;

    private Tween _shake;
    private Camera _camera;
    private Tween _boostTween;

    void Start()
    {
        _camera = GetComponent<Camera>();
    }

    private void OnEnable()
    {
        EventManager.OnFootHitTheFloor += EventManager_FootHitTheFloor;
        EventManager.OnGunsFired += EventManager_OnGunsFired;
        EventManager.OnBoost += EventManager_OnBoost;
    }

    private void OnDisable()
    {
        EventManager.OnGunsFired -= EventManager_OnGunsFired;
        EventManager.OnFootHitTheFloor -= EventManager_FootHitTheFloor;
        EventManager.OnBoost -= EventManager_OnBoost;
    }

    private void EventManager_OnGunsFired(float intensity)
    {
        DoShake(FiredShake);
    }

    private void EventManager_FootHitTheFloor()
    {
        DoShake(WalkShake);
    }

    protected void EventManager_OnBoost(float duration)
    {
        if (_boostTween != null)
        {
            _boostTween.Kill();
        }

        // Tweens a 0 to 1 progress over FovBoostDuration; UpdateBoost maps it through BoostCurve
        // to a field of view between FovMin and FovMax, and completion snaps back to FovMin.
        _boostTween = DOVirtual.Float(0f, 1f, FovBoostDuration, UpdateBoost);
        _boostTween.OnComplete(OnBoostComplete);
    }

    protected void UpdateBoost(float value)
    {
        var val = BoostCurve.Evaluate(value);
        _camera.fieldOfView = Mathf.Lerp(FovMin, FovMax, val);
    }

    protected void OnBoostComplete()
    {
        _camera.fieldOfView = FovMin;
    }

    protected void DoShake(ShakeSettings settings)
    {
        if (_shake != null)
        {
            _shake.Kill();
            // Resets the offset left by the killed shake so the new shake starts from the rest
            // position instead of drifting.
            transform.localPosition = Vector3.zero;
        }
        _shake = transform.DOShakePosition(settings.Duration, settings.Intensity, settings.Vibrato, settings.Randomness);
    }
}
