/*
 * Shows a floating "+amount label" text whenever a pickup is collected, sliding it upward for
 * three seconds with a tween, then hiding it and returning it to its starting height.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;
using WelbeVel;

public class PickupMessage : MonoBehaviour
{
    public Text Message;
    RectTransform rect;
    float tweenHeight;
    float startY;

    Tween moveTween;

    void OnEnable()
    {
        EventManager.OnPickup += EventManager_OnPickup;
        rect = Message.GetComponent<RectTransform>();

        // Resting height is captured on enable and used by every reset.
        startY = rect.localPosition.y;

        // Integer division: a 1080-pixel screen gives a rise of 108.
        tweenHeight = (Screen.height / 10);

        Message.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        EventManager.OnPickup -= EventManager_OnPickup;
    }

    void EventManager_OnPickup(PickupType type, float amount)
    {
        // Cancels any tween still running so a quick second pickup restarts from the resting
        // height instead of stacking.
        TweenReset();

        // Types without a localized lookup below keep their enum name as the label.
        string message = type.ToString();
        switch (type)
        {
            case PickupType.Repair:
                message = I2.Loc.ScriptLocalization.Get("Special Powers/Repair Label");
                break;
            case PickupType.DamageIncrease:
                break;
            case PickupType.加速:
                break;
            case PickupType.Gold:
                message = I2.Loc.ScriptLocalization.Get("Daily Spins/Gold Reward");
                break;
            case PickupType.Cash:
                message = I2.Loc.ScriptLocalization.Get("Daily Spins/Cash Reward");
                break;
            case PickupType.Torpedo:
                message = I2.Loc.ScriptLocalization.Get("Special Powers/Torpedo Label");
                break;
            case PickupType.导弹:
                break;
            case PickupType.Airstrike:
                message = I2.Loc.ScriptLocalization.Get("Special Powers/Airstrike Label");
                break;
        }

        // For example, 50 Gold shows "+50 " followed by the localized gold reward text.
        Message.text = "+" + amount + " " + message;
        Message.gameObject.SetActive(true);

        moveTween = rect.DOLocalMoveY(startY + tweenHeight, 3).OnComplete(TweenReset);
    }

    void TweenReset()
    {
        if (moveTween != null)
            moveTween.Kill();

        Message.gameObject.SetActive(false);
        rect.localPosition = new Vector3(rect.localPosition.x, startY, 0);
    }
}
