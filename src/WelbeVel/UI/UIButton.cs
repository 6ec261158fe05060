using UnityEngine.UI;

namespace WelbeVel.UI {
    /// <summary>
    /// The game's button: a Button with its label, an interactable flag and a selected state.
    /// </summary>
    public class UIButton : Button {
        public Text Text;

        public bool Interactable {
            get { return interactable; }
            set { interactable = value; }
        }

        public bool Selected { get; set; }
    }
}
