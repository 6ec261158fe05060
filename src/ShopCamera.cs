/*
 * Places this camera around a target on each late update. The touch panel's rotation, turned
 * further by the current setting's rotation offset, sets both the way the camera faces and the
 * direction it backs away along. SetCameraSettings tweens that back-off distance toward the new
 * setting's offset.
 */
using UnityEngine;
using DG.Tweening;

public class ShopCamera : MonoBehaviour 
{
    public UnityEngine.GameObject Target;
    public CameraTouchPanel TouchPanel;
    public CameraSetting CurrentCameraSettings;

    [Header("Debug")]
    public float currentOffset;

    protected DG.Tweening.Tweener _tweenOffset;

    public void SetCameraSettings(CameraSetting cameraSetting)
    {
        this.CurrentCameraSettings = cameraSetting;

        // A running tween is killed first so that only one tween writes currentOffset; the new one
        // starts from wherever the old one stopped.
        if (_tweenOffset != null)
        {
            _tweenOffset.Kill();
        }

        _tweenOffset = DOVirtual.Float(currentOffset, cameraSetting.Offset, cameraSetting.DurationOffset, (a) =>
        {
            currentOffset = a;
        }).SetEase(cameraSetting.Ease);
    }

    private void LateUpdate() 
    {
        if(Target != null && this.TouchPanel != null && this.CurrentCameraSettings != null)
        {
            Quaternion rotation = this.TouchPanel.GetRotation() * Quaternion.Euler(this.CurrentCameraSettings.RotationOffset);
            transform.position = this.CurrentCameraSettings.PositionOffset + Target.transform.position + rotation * Vector3.back * this.currentOffset;
            transform.rotation = rotation;
        }
    }
}
