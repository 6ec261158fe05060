using UnityEngine.UI;

namespace WelbeVel.UI
{
    /// <summary>
    /// The game's button: a Button with its label, an interactable flag and a selected state.
    /// </summary>
    public class UIButton : Button
    {
        public Text Text;

        public bool Interactable
        {
            get { return interactable; }
            set { interactable = value; }
        }

        public bool Selected { get; set; }

        /// <summary>
        /// A toggle button flips Selected on each click, before onClick runs.
        /// </summary>
        public bool IsToggle;

        public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (IsToggle && IsActive() && IsInteractable()) Selected = !Selected;
            base.OnPointerClick(eventData);
        }
    }
}
