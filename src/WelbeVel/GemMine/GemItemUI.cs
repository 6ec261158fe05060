/*
 * Drives one gem with DOTween: SetActive scales it in from zero, DoJumpFx arcs it to a target and
 * then hides its image; both store the tween that IsPlaying checks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// One gem of the gem mine: it pops in, and once earned jumps into the cart and disappears.
    /// </summary>
    public class GemItemUI : MonoBehaviour
    {
        public int Value;
        public Image GemImage;

        protected Tween _tween;

        public void SetActive(bool on, float delay)
        {
            gameObject.SetActive(on);
            if (!on) return;
            transform.localScale = Vector3.zero;
            // SetUpdate(true) runs on unscaled time, so the pop plays while Time.timeScale is
            // zero.
            _tween = transform.DOScale(1f, 0.3f).SetDelay(delay).SetUpdate(true);
        }

        public bool IsPlaying()
        {
            return _tween != null && _tween.IsPlaying();
        }

        public void DoJumpFx(Transform target, float duration)
        {
            Vector3 from = transform.position;
            _tween = DOVirtual.Float(0f, 1f, duration, t =>
            {
                // Sin(t·π) lifts the path by up to one unit, zero at both ends and highest at t =
                // 0.5.
                transform.position = Vector3.Lerp(from, target.position, t) + Vector3.up * Mathf.Sin(t * Mathf.PI);
            }).SetUpdate(true).OnComplete(() => GemImage.enabled = false);
        }
    }
}
