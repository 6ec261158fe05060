/*
 * Steps the main game camera through zoom levels on each zoom input and returns to level 0 when a
 * mission ends. Init runs once, finds the GameCamera and prepends level-0 entries to every level
 * list, so the inspector lists describe only the zoomed levels. Each level applies distance and
 * height, field of view and yaw limits, or both, depending on zoomtype, then sets look sensitivity
 * and scope visibility.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class CameraZoom : MonoBehaviour {

    public enum ZoomType
    {
        Hybrid ,
        MoveCamera,
        FieldOfView
    }

    [Header("RequiredConnections:")]
    public Targetting targetSystem;
    public GameObject scope;
    public GameObject VisionBlock;
    [Header("")]
    private float defaultRotation;
    private float defaultHeight;
    private GameCamera gameCamera;
    private int zoomLv;
    private float oldXSensitivity;
    private float oldYSensitivity;
    public float CameraZoomSensitivity = 0.25f;
    public CameraZoom.ZoomType zoomtype;

    [Header("Scope Display")]
    public bool useScope;
    [Header("FOV Zoom")]
    public List<float> FOVValue = new List<float>();
    public List<Vector2> YawValue = new List<Vector2>();
    [Header("Camera Zoom")]
    public List<float> ZoomValue = new List<float>();  
    public List<float> HeightValue = new List<float>(); 

    private float rotationOffset = 12;

    bool init = false;

    private void Awake()
    {
        Init();
    }

    void Init()
    {
        if (init)
        {
            return;
        }

        gameCamera = Camera.main.transform.GetComponentInParent<GameCamera>();

        if (gameCamera == null)
        {
            gameCamera = Camera.main.transform.GetComponent<GameCamera>();
        }

        defaultRotation = gameCamera.transform.localRotation.x;
        defaultHeight = gameCamera.transform.localPosition.x;
        DisableScope();
        // Inserting at index 0 shifts the inspector entries to indices 1 and up; the init guard
        // keeps Awake and Reset from inserting them twice.
        ZoomValue.Insert(0, 0);
        HeightValue.Insert(0, 5);
        FOVValue.Insert(0, gameCamera.minimumFOV);
        YawValue.Insert(0, new Vector2(gameCamera.MinYawAngle, gameCamera.MaxYawAngle));
        Zoom(0);
        init = true;
    }

    private void Reset()
    {
        Init();
    }

    public void ResetZoom()
    {
        zoomLv = 0;
        Zoom(0);        
    }

    public void Zoom()
    {
        Init();

        // Hybrid counts FOV levels, so ZoomValue and HeightValue need at least as many entries as
        // FOVValue. Example: FOVValue set to [40, 20] becomes [min, 40, 20], giving levels 1, 2,
        // 0, 1 on successive calls.
        int maxZoomLevels = zoomtype == ZoomType.MoveCamera? ZoomValue.Count -1 : FOVValue.Count -1;


        if (zoomLv < maxZoomLevels)
        {
            zoomLv = zoomLv + 1;
        }
        else
        {
            zoomLv = 0;
        }

        Zoom(zoomLv);
    }

    protected void Zoom(int _lv)
    {
        gameCamera.targetting.zoomType = zoomtype;

        switch (zoomtype)
        {
            case ZoomType.MoveCamera:
                ZoomCameraType(_lv);
                break;
            case ZoomType.FieldOfView:
                ZoomFoVType(_lv);
                // The pitch shift is added to CurrentMovementRotation, not assigned: plus
                // rotationOffset on level 0, minus it on every other level.
                gameCamera.CurrentMovementRotation += _lv == 0 ? new Vector3(rotationOffset, 0, 0) : new Vector3(-rotationOffset, 0, 0);
                break;
            case ZoomType.Hybrid:
                ZoomCameraType(_lv);
                ZoomFoVType(_lv);
                break;
            default:
                break;
        }

        // Level 0 restores full look speed; zoomed levels scale it by CameraZoomSensitivity, 0.25
        // by default.
        if (_lv == 0) {
            gameCamera.CameraSpeedModifier = 1;
        } else {
            gameCamera.CameraSpeedModifier = CameraZoomSensitivity;
        }

        if (useScope && _lv == 0)
        {
            DisableScope();
        }
        else if (useScope)
        {
            EnableScope();
        }

        
    }

    void ZoomCameraType(int _lv)
    {
        
        // Distance changes at once while height eases to the level's value over 0.3 seconds.
        gameCamera.ZoomDistance = ZoomValue[_lv];
        DOVirtual.Float(gameCamera.height, HeightValue[_lv], 0.3f, (a) => { gameCamera.height = a; });

    }

    void ZoomFoVType(int _lv)
    {        
        DOVirtual.Float(gameCamera.FieldOfView, FOVValue[_lv], .3f, a => { gameCamera.FieldOfView = a; });

        // Yaw limits switch instantly, alongside the 0.3 second field-of-view tween.
        gameCamera.MinYawAngle = YawValue[_lv].x;
        gameCamera.MaxYawAngle = YawValue[_lv].y;
    }

    void EnableScope()
    {
        if (scope != null) { scope.SetActive(true); }
        if (VisionBlock != null) { VisionBlock.SetActive(true); }
    }

    void DisableScope()
    {
        if (scope != null) { scope.SetActive(false); }
        if (VisionBlock != null) { VisionBlock.SetActive(false); }
    }

    #region Events

    private void OnEnable()
    {
		
        // Zoom input cycles the levels; each mission end outcome calls ResetZoom to drop back to
        // level 0.
        EventManager.OnZoomInput += Zoom;

        MissionEvents.OnMissionComplete += ResetZoom;
        MissionEvents.OnMissionFail += ResetZoom;

        MissionEvents.OnExternalFailMission += ResetZoom;
        MissionEvents.OnExternalCompleteMission += ResetZoom;
    }

    private void OnDisable()
    {
        EventManager.OnZoomInput -= Zoom;

        MissionEvents.OnMissionComplete -= ResetZoom;
        MissionEvents.OnMissionFail -= ResetZoom;

        MissionEvents.OnExternalFailMission -= ResetZoom;
        MissionEvents.OnExternalCompleteMission -= ResetZoom;
    }

    #endregion

}
