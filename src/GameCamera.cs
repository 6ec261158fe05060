using UnityEngine;
using WelbeVel;

/// <summary>
/// The camera that follows the player in a mission; its turn speed follows the sensitivity setting.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public float Sensitivity = 0.5f;

    /// <summary>
    /// A negative value reads the sensitivity saved in Account.
    /// </summary>
    public void UpdateCameraSensitivity(float sensitivity)
    {
        Sensitivity = sensitivity < 0f ? Singleton<Account>.Instance.RotateSensitivity : sensitivity;
    }

    // Zoom (CameraZoom)
    public Targetting targetting;
    public float minimumFOV = 60f;
    public float MinYawAngle = -60f;
    public float MaxYawAngle = 60f;
    public Vector3 CurrentMovementRotation;
    public float CameraSpeedModifier = 1f;
    public float ZoomDistance;
    public float height = 5f;

    public float FieldOfView
    {
        get { return GetComponentInChildren<Camera>().fieldOfView; }
        set { GetComponentInChildren<Camera>().fieldOfView = value; }
    }
}
