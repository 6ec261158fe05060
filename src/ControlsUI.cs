/*
 * Binds a settings menu's buttons and slider to the control options stored on
 * Singleton<Account>.Instance. OnEnable hides two named objects near the menu, adds click and
 * release listeners, and sets each button's Selected state from the account. OnDisable removes the
 * same listeners. A movement or rotation button leaves only itself selected in its pair and sends
 * the choice's integer value to EventManager, while the slider and aim toggle write to the
 * account.
 */
using UnityEngine;
using UnityEngine.Events;
using WelbeVel;
using WelbeVel.UI;

public class ControlsUI : MonoBehaviour {
	public UIButton PaddelsButton = null;
	public UIButton JoystickButton = null;
	public UIButton TiltButton = null;
	public UIButton TouchButton = null;
	public CameraSensitivity SensitivitySlider = null;
	public UIButton AimToggleButton = null;

	[Tooltip("Only assign if the menu is within a gameplay scene.")]
	public GameCamera InGameCamera = null;

	// The listeners added in OnEnable, kept so that OnDisable removes the same ones.
	private UnityAction paddelsListener, joystickListener, tiltListener, touchListener, releasedListener;

	protected virtual void OnEnable() {
        GetObjectComponent();
        if (PaddelsButton != null) {
			PaddelsButton.onClick.AddListener( paddelsListener = () => { OnMovementControls( ThrottleType.Paddels ); } );
		}
		if (JoystickButton != null) {
			JoystickButton.onClick.AddListener( joystickListener = () => { OnMovementControls( ThrottleType.Joystick ); } );
		}
		if (TiltButton != null) {
			TiltButton.onClick.AddListener( tiltListener = () => { OnRotateControls( ControlType.Tilt ); } );
		}
		if (TouchButton != null) {
			TouchButton.onClick.AddListener( touchListener = () => { OnRotateControls( ControlType.Touch ); } );
		}

		if (SensitivitySlider != null) {
			// A negative stored sensitivity counts as unset and is replaced with 0.5 in both the
			// account and the slider; zero and above are kept.
			if(Singleton<Account>.Instance.RotateSensitivity >= 0f) {
				SensitivitySlider.value = Singleton<Account>.Instance.RotateSensitivity;
			}
			else {
				Singleton<Account>.Instance.RotateSensitivity = 0.5f;
				SensitivitySlider.value = 0.5f;
			}

			// The value is saved only when the slider is released, not while it is dragged.
			SensitivitySlider.OnReleased.AddListener( releasedListener = () => { OnSensitivityChanged( SensitivitySlider.value ); } );
		}

		if (AimToggleButton != null) {
			// A method group needs no stored field, because delegates for the same method and
			// target compare equal when the listener is removed.
			AimToggleButton.onClick.AddListener( OnToggleAim );
		}

		// If the stored value matches neither option of a pair, both of its buttons end up
		// unselected.
		if (PaddelsButton != null) {
			PaddelsButton.Selected = Singleton<Account>.Instance.MovementControls == ThrottleType.Paddels;
		}
		if (JoystickButton != null) {
			JoystickButton.Selected = Singleton<Account>.Instance.MovementControls == ThrottleType.Joystick;
		}
		if (TiltButton != null) {
			TiltButton.Selected = Singleton<Account>.Instance.RotateControls == ControlType.Tilt;
		}
		if (TouchButton != null) {
			TouchButton.Selected = Singleton<Account>.Instance.RotateControls == ControlType.Touch;
		}
		if (AimToggleButton != null) {
			AimToggleButton.Selected = Singleton<Account>.Instance.AutoAim;
		}
	}
	
    /// <summary>
    /// Searches every active descendant of the parent, including the parent itself, and deactivates
    /// each object whose name matches either string exactly.
    /// </summary>
    private void GetObjectComponent()
    {
        Transform[] transs = this.transform.parent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transs.Length; i++)
        {
            if (transs[i].name == "Sign-in/Out_GooglePlay" )
            {
                transs[i].gameObject.SetActive(false);
            }
            if (transs[i].name == "BTN")
            {
                transs[i].gameObject.SetActive(false);
            }

        }
    }
	
	
	protected void OnDisable() {
		if (PaddelsButton != null) {
			PaddelsButton.onClick.RemoveListener( paddelsListener );
		}
		if (JoystickButton != null) {
			JoystickButton.onClick.RemoveListener( joystickListener );
		}
		if (TiltButton != null) {
			TiltButton.onClick.RemoveListener( tiltListener );
		}
		if (TouchButton != null) {
			TouchButton.onClick.RemoveListener( touchListener );
		}

		if (SensitivitySlider != null) {
			SensitivitySlider.OnReleased.RemoveListener( releasedListener );
		}

		if (AimToggleButton != null) {
			AimToggleButton.onClick.RemoveListener( OnToggleAim );
		}
	}

	/// <summary>
	/// Example: Joystick selects JoystickButton, deselects PaddelsButton and passes the enum's
	/// integer value to EventManager.SetMovementControl; this method does not write the account.
	/// </summary>
	protected virtual void OnMovementControls( ThrottleType throttleType ) {
		if (PaddelsButton != null) {
			PaddelsButton.Selected = throttleType == ThrottleType.Paddels;
		}
		if (JoystickButton != null) {
			JoystickButton.Selected = throttleType == ThrottleType.Joystick;
		}
		EventManager.SetMovementControl( (int)throttleType );
	}

	protected virtual void OnRotateControls( ControlType rotateControls ) {
		if (TiltButton != null) {
			TiltButton.Selected = rotateControls == ControlType.Tilt;
		}
		if (TouchButton != null) {
			TouchButton.Selected = rotateControls == ControlType.Touch;
		}
		EventManager.SetCameraControl( (int)rotateControls );
	}
	
	public virtual void OnSensitivityChanged( float p_value ) {
		Singleton<Account>.Instance.RotateSensitivity = p_value;
		if (InGameCamera != null) {
			InGameCamera.UpdateCameraSensitivity( -1 );
		}
	}

	/// <summary>
	/// Copies the button's current Selected state into the account and the targeting event.
	/// </summary>
	protected virtual void OnToggleAim() {
		if (AimToggleButton != null) {
			Singleton<Account>.Instance.AutoAim = AimToggleButton.Selected;
			EventManager.ToggleTargeting( AimToggleButton.Selected );
		}
	}
}
