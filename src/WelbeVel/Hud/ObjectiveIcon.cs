/*
 * Marks a world position for the objective HUD. It owns a UI marker instantiated lazily from
 * UIIconPrefab, registers with HudObjective on Start and OnEnable, and unregisters on OnDisable
 * and OnDestroy. Each frame the HUD sets the label side, arrow rotation and visibility, and the
 * distance text through this class. HideIcon decides whether the marker or the label disappears
 * once the target is within HideIconDistance.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

namespace WelbeVel.Hud
{
    public class ObjectiveIcon : MonoBehaviour
    {
        public enum HideType { None = 0, HideIcon, HideUnitText }

        public Image UIIconPrefab;
        public float HideIconDistance = 20f;
        public Vector2 ScreenOffset;

        public Text TextLeft;
        public Text TextRight;
        public Text TextTop;
        public Text TextBottem;
        public Image Arrow;

        public float AngleOffset;
        public HideType HideIcon;

        protected Image _UIIcon;
        protected Text _currentText;


        /// <summary>
        /// Created on first read as a child of this object; HudObjective then moves it under the
        /// HUD.
        /// </summary>
        public Image UIIcon
        {
            get
            {
                if (_UIIcon == null)
                {
                    _UIIcon = Instantiate(UIIconPrefab, this.transform);
                }

                return _UIIcon;
            }
        }

        /// <summary>
        /// Shows the label on the side opposite the screen edge, so at the Right edge TextLeft is
        /// used and the text points back into the screen. None turns all four off and clears
        /// _currentText.
        /// </summary>
        public void SetTextAlignment(Alignment textAlignment)
        {
            if (TextLeft != null) TextLeft.gameObject.SetActive(textAlignment == Alignment.Right);
            if (TextRight != null) TextRight.gameObject.SetActive(textAlignment == Alignment.Left);
            if (TextTop != null) TextTop.gameObject.SetActive(textAlignment == Alignment.Bottem);
            if (TextBottem != null) TextBottem.gameObject.SetActive(textAlignment == Alignment.Top);

            if (textAlignment == Alignment.Right) _currentText = TextLeft;
            if (textAlignment == Alignment.Left) _currentText = TextRight;
            if (textAlignment == Alignment.Bottem) _currentText = TextTop;
            if (textAlignment == Alignment.Top) _currentText = TextBottem;
            if (textAlignment == Alignment.None) _currentText = null;
        }

        public void SetArrowRotation(float angle)
        {
            if (Arrow != null)
            {
                Arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle + AngleOffset));
            }
        }

        public void SetArrowActive(bool value)
        {
            if (Arrow != null)
            {
                Arrow.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Rounds to whole units, so 123.6 with "M" gives "124 M". Hiding uses a strict comparison,
        /// so with the default 20 a target exactly 20 away is hidden.
        /// </summary>
        public void SetUnit(string unitType, float distance)
        {
            if (_currentText != null)
            {
                // _currentText is null while the alignment is None, so no distance text is
                // written then.
                _currentText.text = Mathf.Round(distance) + " " + unitType;
            }

            switch (HideIcon)
            {
                case HideType.HideIcon:
                    UIIcon.gameObject.SetActive(distance > HideIconDistance);
                    break;
                case HideType.HideUnitText:
                    if (_currentText != null)
                    {
                        _currentText.gameObject.SetActive(distance > HideIconDistance);
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the alignment before registering, so no label shows until HudObjective first
        /// places the icon.
        /// </summary>
        protected virtual void Start()
        {
            SetTextAlignment(Alignment.None);
            HudObjective.Instance.RegisterIcon(this);
        }

        /// <summary>
        /// Reading UIIcon here creates the marker if needed before switching it on. Instance is
        /// null when no HudObjective exists, hence the checks.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (UIIcon != null) UIIcon.gameObject.SetActive(true);
            if (HudObjective.Instance != null) HudObjective.Instance.RegisterIcon(this);
        }

        protected virtual void OnDisable()
        {
            if (HudObjective.Instance != null) HudObjective.Instance.RemoveIcon(this);
        }

        protected virtual void OnDestroy()
        {
            if (HudObjective.Instance != null) HudObjective.Instance.RemoveIcon(this);
            // The marker lives under the HUD rather than under this object, so it has to be
            // destroyed explicitly.
            // The field is read, as the getter would make a new marker during teardown.
            if (_UIIcon != null) Destroy(_UIIcon.gameObject);
        }

        protected virtual void OnDrawGizmos()
        {
            Gizmos.DrawIcon(transform.position, "Icon_Objective.png", true);
        }
    }
}
