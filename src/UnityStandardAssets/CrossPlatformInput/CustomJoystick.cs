/*
 * On-screen joystick: pointer events move the stick object within MovementRange of this control's
 * position and turn its offset into horizontal and vertical values, with a deadzone applied. Each
 * frame, Update sends these values to EventManager as combined input, as throttle or brake by the
 * sign of the vertical value, and as steering that is scaled down as vertical input grows.
 * Optional highlight images take an opacity that follows the offset in each direction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class CustomJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		public float deadzone;
		public AxisOption axesToUse = AxisOption.Both; 
		private Vector3 startPos;
		private Vector3 initTouchPos;
		public Transform stickMovement;

		public bool useHighlights;
		public Image highlightUp;
		public Image highlightDown;
		public Image highlightLeft;
		public Image highlightRight;

		public enum AxisOption
		{
			Both,
			OnlyHorizontal,
			OnlyVertical
		}

		private bool useX;
		private bool useY;

		public bool invertX;
		public bool invertY;

		public Color highlightColor = Color.white;

		private CrossPlatformInputManager.VirtualAxis horizontalVirtualAxis;
		private CrossPlatformInputManager.VirtualAxis verticalVirtualAxis;

		protected float _horizontal;
		protected float _vertical;

		protected Canvas _canvas;

		[SerializeField]
		protected float _movementRange = 50f;

		public float MovementRange
		{
			get
			{
				// Scales the serialised range by the canvas scale so travel matches screen pixels;
				// _canvas is set in Start, so this needs Start to have run.
				return _movementRange * _canvas.transform.localScale.x;
			}
		}

		void Start () 
		{
			startPos = transform.position;

			CreateVirtualAxes ();

			_canvas = GetComponentInParent<Canvas>(); 

			if (Application.isEditor) {
				Debug.Log ("touch input wont work right now in editor, however on mobile devices it will work");
			}
		}
			
		void UpdateAxes(Vector3 value)
		{
			// relative is start minus stick, so both signs are flipped; y is flipped back here and
			// x in the assignment below. For example, a stick 25 px right and up with range 50
			// gives _horizontal 0.5 and _vertical 0.5.
			Vector3 relative = startPos - value;
			relative.y = -relative.y;
			relative = relative / MovementRange;

			if (useX) {
				// Magnitudes at or below deadzone become zero; above it the full value passes
				// through and is not rescaled from the deadzone edge.
				if (Mathf.Abs (relative.x) > deadzone) {
					_horizontal = invertX ? relative.x : -relative.x; 
				} else {
					_horizontal =  0f;
				}

				if (useHighlights) {
					if (highlightLeft != null) {
						// relative.x > 0 means the stick is left of centre, so the left
						// highlight's alpha follows the leftward offset.
						highlightLeft.color = new Color (highlightColor.r, highlightColor.g, highlightColor.b, ((relative.x > 0) ? System.Math.Abs (relative.x) : 0));
					}
						
					if (highlightRight != null) {
						highlightRight.color = new Color (highlightColor.r, highlightColor.g, highlightColor.b, ((relative.x < 0) ? System.Math.Abs (relative.x) : 0));
					}
				}
			}
				
			if (useY) {
				if (Mathf.Abs (relative.y) > deadzone) {
					_vertical = invertY ? -relative.y : relative.y;
				} else {
					_vertical =  0f;
				}

				if (useHighlights) {
					if (highlightUp != null) {
						highlightUp.color = new Color (highlightColor.r, highlightColor.g, highlightColor.b, ((relative.y > 0) ? System.Math.Abs (relative.y) : 0));
					}
						
					if (highlightDown != null) {
						highlightDown.color = new Color (highlightColor.r, highlightColor.g, highlightColor.b, ((relative.y < 0) ? Mathf.Abs (relative.y) : 0));
					}
				}
			}
		}

		protected void Update()
		{
			EventManager.UpdateInput(new Vector2(_horizontal, _vertical));

			// A vertical value of zero takes the brake branch and sends 0.
			if(_vertical > 0)
			{
				EventManager.UpdateThrottleInput(_vertical);
			}
			else
			{
				EventManager.UpdateBrakeInput(-_vertical);
			}

			// if we are pressing a lot in the center,then we want to use smaller amount of steering at higher speed.
			float steeringSpeedModifier = Mathf.Lerp(0.3f, 0.1f, Mathf.Abs(_vertical));

			// For example, _vertical 0.5 gives a modifier of 0.2, so full horizontal input sends
			// 0.2 steering; at zero vertical the modifier is 0.3.
			EventManager.UpdateSteeringInput(_horizontal * steeringSpeedModifier);
		}

		void CreateVirtualAxes() {
			// Both flags are set once in Start, so changing axesToUse afterwards has no effect.
			useX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
			useY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);
		}

		public void OnDrag(PointerEventData data) {
			Vector3 relative = Vector3.zero;
			if (useX) {
				// The drag offset is truncated to whole pixels, and an unused axis stays 0, so the
				// stick moves only along enabled axes.
				int val = (int)(data.position.x - startPos.x);			
				relative.x = val;
			}

			if (useY) {
				int val = (int)(data.position.y - startPos.y);					
				relative.y = val;
			}
			
			// ClampMagnitude keeps the stick within a circle of MovementRange around startPos,
			// which keeps the combined axis values within unit length.
			stickMovement.position = Vector3.ClampMagnitude(new Vector3(relative.x, relative.y, relative.z), this.MovementRange) + startPos;

			UpdateAxes(stickMovement.position);
		}

		public void OnPointerUp(PointerEventData data) {		
			// Releasing recentres the stick, and UpdateAxes then zeroes the enabled axes and their
			// highlights.
			stickMovement.position = startPos;

			UpdateAxes (startPos);
		}

		public void OnPointerDown(PointerEventData data) {		
			// startPos is read again on every press, so a moved control recentres; unlike OnDrag,
			// both offsets are used here and neither is truncated.
			startPos = transform.position;
			Vector3 relative = new Vector2 (data.position.x - startPos.x, data.position.y - startPos.y);

			stickMovement.position = Vector3.ClampMagnitude(new Vector3(relative.x, relative.y, relative.z), this.MovementRange) + startPos;

			UpdateAxes(stickMovement.position);
		}

		void OnDisable()
		{
			// The inputs are cleared and sent once more, as Update no longer runs, so a disabled
			// stick does not leave the ship moving; the highlights stay as they were.
			_vertical = 0;
			_horizontal = 0;
			Update();

			if (useX) {
			}

			if (useY) {
			}
		}
	}
}
