/*
 * Turns held on-screen buttons, the Vertical and Horizontal axes and device tilt into throttle,
 * brake, steering and combined input, sent through EventManager every frame. Settings events
 * choose which throttle layout is shown and whether tilt or touch rotation is used. Handlers are
 * added in Awake and OnEnable and removed in OnDestroy and OnDisable. Disabling sends zero
 * throttle, brake and steering, so listeners don't keep the last values.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
     public GameObject TouchControlsScreen;
     public GameObject[] SteeringControls;
     public GameObject[] ThrottleControls;

    private float rightInput;
    private float leftInput;

    private float steerInput;

    protected bool _PressedThrottle = false;
    protected bool _PressedBrake = false;
    protected bool _PressedRight = false;
    protected bool _PressedLeft = false;

    private ThrottleType throttleType = ThrottleType.Combined;

    public float TiltSpeedX = 1f;
    public float TiltSpeedY = 1f;
    
    private ControlType rotateControlInput = ControlType.Touch;

    protected void Awake()
    {

        //Use the game settings to set the correct movmement UI
        EventManager.OnMovementSetupChanged += OnMovementSetupChanged;
        EventManager.GetMovementControl(OnMovementSetupChanged);
    }

    protected void OnMovementSetupChanged(int index)
    {
        if (ThrottleControls == null)
            return;
        // An out-of-range index falls back to the last layout. For example, index 7 with three
        // layouts selects layout 2 and sets throttleType to (ThrottleType)2.
        index = Mathf.Clamp(index, 0, ThrottleControls.Length - 1);

        for (int i = 0; i < ThrottleControls.Length; i++)
        {
            // Deactivating first means an already active chosen layout is turned off and on again,
            // so its OnDisable and OnEnable run again.
            ThrottleControls[i].SetActive(false);
            ThrottleControls[i].SetActive(index == i);
        }

        // The layout index doubles as the ThrottleType value, so the array order must match the
        // enum order.
        throttleType = (ThrottleType)index;
    }

    protected void OnDestroy()
    {
        EventManager.OnMovementSetupChanged -= OnMovementSetupChanged;
    }

    void OnEnable()
    {
        
        //Use the current game settings to setup the UI for movement at run time
        EventManager.GetMovementControl(OnMovementSetupChanged);
        EventManager.OnRotateControlSetupChanged += SetControlType;
    }

    void OnDisable()
    {
        EventManager.OnRotateControlSetupChanged -= SetControlType;
        EventManager.UpdateThrottleInput(0);
        EventManager.UpdateBrakeInput(0);
        EventManager.UpdateSteeringInput(0);

    }

    // Use this for initialization
    void Start()
    {
        //Use the current game settings to setup the good rotate control UI at run time
        EventManager.GetCameraControl (SetControlType);
    }

    // Update is called once per frame
    void Update()
    {
        if (rotateControlInput == ControlType.Tilt)
        {
            Vector3 acceleration = Vector3.zero;
            acceleration.x = Input.acceleration.x;
            acceleration.y = Input.acceleration.y;

            // Only tilt longer than one unit is scaled down. For example, (0.8, 0.9) has squared
            // length 1.45 and becomes about (0.66, 0.75), while smaller tilts pass unchanged.
            if (acceleration.sqrMagnitude > 1)
            {
                acceleration.Normalize();
            }

            EventManager.UpdateXAcceleration(acceleration.x * TiltSpeedX);
            EventManager.UpdateYAcceleration(acceleration.y * TiltSpeedY);

        }


        float dirInput = 0f;

        float throttle = (_PressedThrottle ? 1 : 0);
        // Only the positive half of Vertical adds to throttle. A held button plus the full axis is
        // clamped back to 1.
        throttle += Mathf.Clamp01(Input.GetAxis("Vertical"));
        throttle = Mathf.Clamp01(throttle);

        float brake = (_PressedBrake ? 1 : 0);
        // The negative half of Vertical, with its sign flipped, becomes brake: axis -0.6 gives
        // 0.6, and axis 0.4 gives 0.
        brake += Mathf.Clamp((Input.GetAxis("Vertical")), -1, 0) * -1;
        brake = Mathf.Clamp01(brake);

        if (_PressedRight || _PressedLeft)
        {
            // Holding both directions cancels to 0. The Horizontal axis is then added and the sum
            // clamped.
            dirInput += (_PressedRight ? 1f : 0f) + (_PressedLeft ? -1f : 0f);
        }

            dirInput += (Input.GetAxis("Horizontal"));

        dirInput = Mathf.Clamp(dirInput, -1f, 1f);

        EventManager.UpdateThrottleInput(throttle);
        EventManager.UpdateBrakeInput(brake);
        EventManager.UpdateSteeringInput(dirInput);

        if (throttleType == ThrottleType.Combined)
        {
            // Only in Combined mode: x is steering and y is throttle minus brake. For example,
            // throttle 1 with brake 0.6 gives y = 0.4.
            EventManager.UpdateInput(new Vector2(dirInput, Mathf.Clamp(throttle + -brake, -1f, 1f)));
        }
    }

    void SetControlType(int control)
    {
        // The int is cast straight to ControlType. A value other than Tilt or Touch switches the
        // mode but leaves the touch screen as it was.
        rotateControlInput = (ControlType)control;

        switch(rotateControlInput)
        {
            case ControlType.Tilt:
                TouchControlsScreen.SetActive(false);
                break;
            case ControlType.Touch:
                TouchControlsScreen.SetActive(true);
                break;
            default:
                break;
        }
    }

   
    public void OnSteeringInputChanged(float input)
    {
        EventManager.UpdateSteeringInput(input);
    }

    #region Button events

    public void PressFire()
    {
        EventManager.FireInput();
    }

    public void ToggleThrottle(bool state)
    {
        _PressedThrottle = state;
    }

    public void ToggleBrake(bool state)
    {
        _PressedBrake = state;
    }

    public void ToggleRight(bool state)
    {
        _PressedRight = state;

    }

    public void ToggleLeft(bool state)
    {
        _PressedLeft = state;
    }
    #endregion

}
