using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.LoadingScreen
{
    /// <summary>
    /// Animates the dots of the loading text while loading; the loading screen stops it when ready.
    /// </summary>
    public class LoadingText : MonoBehaviour
    {
        public Text Text;

        private void OnEnable()
        {
            if (Text != null) StartCoroutine(Animate());
        }

        private IEnumerator Animate()
        {
            string baseText = Text.text.TrimEnd('.');
            int dots = 0;
            while (true)
            {
                Text.text = baseText + new string('.', dots);
                dots = (dots + 1) % 4;
                yield return new WaitForSecondsRealtime(0.3f);
            }
        }
    }
}
