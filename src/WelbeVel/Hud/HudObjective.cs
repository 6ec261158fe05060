/*
 * Places on-screen markers for world objectives. Each ObjectiveIcon registers its UI marker, which
 * is moved under this HUD. Every LateUpdate sorts the markers by distance and positions each one
 * from the main camera. A target in front is drawn at its projected point clamped inside a screen
 * margin, with arrow and edge label only when clamping happened. A target behind the camera is
 * mirrored forward and pinned to the screen edge in its direction. Distance is shown as a rounded
 * value in UnitType, scaled by UnitScale, and the instance is found lazily through
 * FindObjectOfType.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using WelbeVel.Hud;
using ArabicSupport;

namespace WelbeVel.Hud
{
    public class HudObjective : MonoBehaviour
    {
        public Vector2 Offset;
        public Camera Camera;

        /// <summary>
        /// Cached by Instance, which falls back to FindObjectOfType whenever the field is null.
        /// </summary>
        protected static HudObjective _instance;
        protected List<ObjectiveIcon> _objectiveIcons = new List<ObjectiveIcon>();
        protected CanvasScaler _canvasScaler;

        /// <summary>
        /// Multiplies the world distance before it is shown; UnitType is appended after the rounded
        /// number.
        /// </summary>
        public float UnitScale = 1f;
        public string UnitType = "M";

        public static HudObjective Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<HudObjective>();
                }

                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance != null) _instance = this;

            if (Camera == null)
            {
                Camera = Camera.main;
            }

            _canvasScaler = gameObject.GetComponentInParent<CanvasScaler>();
        }

        /// <summary>
        /// Sorts markers farthest first and uses that order as sibling index, so nearer markers
        /// draw on top. Squared distance gives the same order without square roots. Null entries,
        /// such as destroyed icons, are skipped.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (Camera.main == null)
                return;

            _objectiveIcons = _objectiveIcons.OrderByDescending(icon => Vector3.SqrMagnitude(Camera.main.transform.position - icon.transform.position)).ToList();

            for (int i = 0; i < _objectiveIcons.Count; i++)
            {
                ObjectiveIcon icon = _objectiveIcons[i];

                if (icon != null)
                {
                    icon.UIIcon.transform.SetSiblingIndex(i);
                    SetObjective(icon);
                }
            }
        }

        /// <summary>
        /// Ignores duplicates, so registering again from both Start and OnEnable adds one entry.
        /// The marker is moved under this HUD with reset position, scale and rotation, and switched
        /// on.
        /// </summary>
        public void RegisterIcon(ObjectiveIcon objectiveIcon)
        {
            if (!_objectiveIcons.Contains(objectiveIcon))
            {
                if (objectiveIcon.UIIcon != null)
                {
                    objectiveIcon.UIIcon.transform.parent = transform;
                    objectiveIcon.UIIcon.transform.position = Vector3.zero;
                    objectiveIcon.UIIcon.transform.localScale = Vector3.one;
                    objectiveIcon.UIIcon.transform.localRotation = Quaternion.identity;
                    objectiveIcon.UIIcon.gameObject.SetActive(true);

                    _objectiveIcons.Add(objectiveIcon);
                }
                else
                {
                    Debug.LogWarning("UIIcon is NULL");
                }
            }
        }

        /// <summary>
        /// Hides the marker and drops it from the list; an icon that isn't registered leaves the
        /// list unchanged.
        /// </summary>
        public void RemoveIcon(ObjectiveIcon objectiveIcon)
        {
            objectiveIcon.UIIcon.gameObject.SetActive(false);
            _objectiveIcons.Remove(objectiveIcon);
        }

        protected void SetObjective(ObjectiveIcon icon)
        {
            // The margin is multiplied by the canvas transform's x scale so it follows canvas
            // scaling.
            Vector2 offset = Offset * _canvasScaler.transform.localScale.x;
            Vector3 pos = new Vector3();
            
            // A positive dot product with the camera's forward means the target is in front of the
            // camera.
            if (Vector3.Dot(icon.transform.position - Camera.main.transform.position, Camera.main.transform.forward) > 0f)
            {
                // Arrow and edge alignment appear only when the target had to be clamped to the
                // screen; an on-screen target hides the arrow and uses Bottem alignment.
                if (ClampWorldToViewportScreen(icon.transform.position, offset + icon.ScreenOffset * _canvasScaler.transform.localScale.x, out pos))
                {

                    icon.SetArrowActive(true);
                    Alignment alignment = GetPointAlignment(GetCenterRotation(pos));
                    icon.SetTextAlignment(alignment);
                    icon.SetArrowRotation(GetCornerRotation(alignment));
                }
                else
                {
                    icon.SetArrowActive(false);
                    icon.SetTextAlignment(Alignment.Bottem);
                }

                icon.SetUnit(UnitType, Vector3.Distance(Camera.main.transform.position, icon.transform.position) * UnitScale);
                icon.UIIcon.transform.position = pos;
            }
            else
            {
                float distance = Vector3.Distance(icon.transform.position, Camera.main.transform.position);
                Vector3 direction = Vector3.Normalize(icon.transform.position - Camera.main.transform.position);
                // Reflecting the direction across the plane whose normal is the camera forward
                // flips its forward part. This gives a point in front at the same distance, whose
                // angle from the screen centre then picks the edge point.
                Vector3 reflection = Vector3.Reflect(direction, Camera.main.transform.forward);

                Vector3 tempPos;
                ClampWorldToViewportScreen(Camera.main.transform.position + (reflection * distance), 
                                           offset + icon.ScreenOffset * _canvasScaler.transform.localScale.x, 
                                           out tempPos);

                float centerRotation = GetCenterRotation(tempPos);

                pos = FindClosedPointInCorner(centerRotation, offset + icon.ScreenOffset * _canvasScaler.transform.localScale.x);

                Alignment alignment = GetPointAlignment(GetCenterRotation(pos));

                icon.SetArrowActive(true);
                icon.UIIcon.transform.position = pos;
                icon.SetArrowRotation(GetCornerRotation(alignment));
                icon.SetTextAlignment(alignment);
                icon.SetUnit(UnitType, Vector3.Distance(Camera.main.transform.position, icon.transform.position) * UnitScale);
            }
        }

        /// <summary>
        /// Projects to viewport space, records whether x or y fell outside 0–1, and clamps both. It
        /// then converts to pixels kept at least screenOffset from each edge. On a 1920-wide screen
        /// with offset 50, viewport x 1.3 clamps to 1, becomes 1920 and then 1870, and the method
        /// returns true.
        /// </summary>
        protected bool ClampWorldToViewportScreen(Vector3 pos, Vector2 screenOffset, out Vector3 screenPoint)
        {
            screenPoint = Vector3.zero;
            Vector3 viewportPoint = Camera.WorldToViewportPoint(pos);
            bool xClamped = false;
            bool yClamped = false;

            xClamped = Clamp(viewportPoint.x, out viewportPoint.x, 0f, 1f);
            yClamped = Clamp(viewportPoint.y, out viewportPoint.y, 0f, 1f);

            screenPoint.x = Mathf.Clamp(viewportPoint.x * Screen.width, screenOffset.x, Screen.width - screenOffset.x);
            screenPoint.y = Mathf.Clamp(viewportPoint.y * Screen.height, screenOffset.y, Screen.height - screenOffset.y);
            screenPoint.z = pos.z;

            return xClamped || yClamped;
        }

        /// <summary>
        /// Angle in degrees, from -180 to 180, of the vector from the point to the screen centre. A
        /// point left of centre gives 0, right gives 180, below gives 90 and above gives -90.
        /// </summary>
        protected float GetCenterRotation(Vector2 ScreenPos)
        {
            Vector2 center = new Vector2();
            center.x = Screen.width / 2;
            center.y = Screen.height / 2;

            return Mathf.Atan2(center.y - ScreenPos.y, center.x - ScreenPos.x) * Mathf.Rad2Deg;
        }

        protected float GetCornerRotation(Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Top:
                    return 180;
                case Alignment.Bottem:
                    return 0;
                case Alignment.Right:
                    return 90;
                case Alignment.Left:
                    return -90;
            }

            return 0;
        }

        /// <summary>
        /// Splits angles into four sectors at the corner diagonals. On 1920x1080, halfSlope is
        /// about 150.6, so 180 - halfSlope is about 29.4. Angles from 29.4 to 150.6 are Bottem,
        /// from -150.6 to -29.4 Top, within ±29.4 Left and beyond ±150.6 Right. Exact boundary
        /// values return None.
        /// </summary>
        protected Alignment GetPointAlignment(float rotation)
        {
            Vector2 center = new Vector2();
            center.x = Screen.width / 2;
            center.y = Screen.height / 2;

            float halfSlope = (Mathf.Atan2(Screen.width, Screen.height)) * Mathf.Rad2Deg + 90;

            if (rotation < halfSlope && rotation > 180 - halfSlope)
                return Alignment.Bottem;
            else if (rotation > -halfSlope && rotation < -(180 - halfSlope))
                return Alignment.Top;
            else if (Mathf.Abs(rotation) < 180 - halfSlope)
                return Alignment.Left;
            else if (Mathf.Abs(rotation) > halfSlope)
                return Alignment.Right;

            return Alignment.None;
        }

        /// <summary>
        /// Casts a ray from the screen centre at the given angle to the edge its sector names, then
        /// keeps the point inside the margin. On 1920x1080 an angle of 10 is Left, giving y = 540 +
        /// 960 × tan(-10°) ≈ 371 and x = 0. A None sector leaves the point at the lower-left corner
        /// inside the margin.
        /// </summary>
        private Vector2 FindClosedPointInCorner(float rotation, Vector2 screenOffset)
        {
            Vector2 center = new Vector2();
            center.x = Screen.width / 2;
            center.y = Screen.height / 2;

            Alignment alignment = GetPointAlignment(rotation);

            Vector2 pos = Vector2.zero;

            switch (alignment)
            {
                case Alignment.Left:
                    pos.y = center.x * Mathf.Tan(-rotation * Mathf.Deg2Rad);
                    pos.y = Mathf.Clamp(center.y + pos.y, 0, Screen.height);
                    pos.x = 0f;
                    break;
                case Alignment.Right:
                    pos.y = center.x * Mathf.Tan(rotation * Mathf.Deg2Rad);
                    pos.y = Mathf.Clamp(center.y + pos.y, 0, Screen.height);
                    pos.x = Screen.width;
                    break;
                case Alignment.Top:
                    pos.x = center.y * Mathf.Tan((-rotation + 90) * Mathf.Deg2Rad);
                    pos.x = Mathf.Clamp(center.x + pos.x, 0, Screen.width);
                    pos.y = Screen.height;
                    break;
                case Alignment.Bottem:
                    pos.x = center.y * Mathf.Tan((rotation + 90) * Mathf.Deg2Rad);
                    pos.x = Mathf.Clamp(center.x + pos.x, 0, Screen.width);
                    pos.y = 0f;
                    break;
            }

            pos.x = Mathf.Clamp(pos.x, screenOffset.x, Screen.width - screenOffset.x);
            pos.y = Mathf.Clamp(pos.y, screenOffset.y, Screen.height - screenOffset.y);

            return pos;
        }

        /// <summary>
        /// Writes value bounded to min..max into clampValue and returns true only when the value
        /// had to change.
        /// </summary>
        public static bool Clamp(float value, out float clampValue, float min, float max)
        {
            clampValue = value;

            if (value < min)
            {
                clampValue = min;
                return true;
            }
            else if (value > max)
            {
                clampValue = max;
                return true;
            }

            return false;
        }
    }
}
