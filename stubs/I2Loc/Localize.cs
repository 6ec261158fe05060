// Stand-in for I2 Localization (Inter Illusion's localisation plug-in): the Localize component.
// It localises its object when enabled and whenever the language changes
// (LocalizationManager.LocalizeAll): it writes the translation of Term into the UI Text on the same
// object (a missing term leaves the text unchanged) and then invokes LocalizeEvent, I2's "On
// Localize" callback list (e.g. ReplaceTextAfterLocalisation.OnTextLocalised). With Term empty the
// Text's own text is taken as the term, as I2 does.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        /// <summary>The serialized term (I2's field name).</summary>
        public string mTerm = string.Empty;

        /// <summary>I2's "On Localize" callbacks, invoked after each localisation.</summary>
        public UnityEvent LocalizeEvent = new UnityEvent();

        /// <summary>The translation written by the last localisation.</summary>
        public string FinalTerm { get; private set; }

        void OnEnable()
        {
            OnLocalize();
        }

        /// <summary>Applies the current language's translation, then invokes LocalizeEvent.</summary>
        public void OnLocalize(bool Force = false)
        {
            if (!isActiveAndEnabled && !Force) return;
            var text = GetComponent<Text>();
            if (string.IsNullOrEmpty(mTerm) && text != null) mTerm = text.text ?? string.Empty;
            if (string.IsNullOrEmpty(mTerm)) return;

            FinalTerm = mTerm;
            string translation;
            if (LocalizationManager.TryGetTranslation(mTerm, out translation) && text != null)
                text.text = translation;

            if (LocalizeEvent != null) LocalizeEvent.Invoke();
        }
    }
}
