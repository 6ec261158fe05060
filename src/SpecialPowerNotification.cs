/*
 * Keeps a text label showing the account's stock of one special power, refreshing whenever the
 * account reports a change.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel;

public class SpecialPowerNotification : MonoBehaviour
{
    public Text NotificationText;
    public SpecialType SpecialType;
    public Color NormalColor = Color.white;
    public Color EmptyColor = Color.red;

    void OnEnable()
    {
        Account.Instance.OnChanged += OnChanged;
        // Called once directly so the label is correct as soon as it is enabled, not only after
        // the next change.
        OnChanged();
    }

    void OnDisable()
    {
        Account.Instance.OnChanged -= OnChanged;
    }

    void OnChanged()
    {
        if (NotificationText != null)
        {
            if (Account.Instance.SpecialPowerAmounts.ContainsKey(SpecialType))
            {
                int amount = Account.Instance.SpecialPowerAmounts[SpecialType];
                NotificationText.text = amount.ToString();
                // Zero, negative or missing counts show in EmptyColor.
                NotificationText.color = amount > 0 ? NormalColor : EmptyColor;
            }
            else
            {
                NotificationText.text = "0";
                NotificationText.color = EmptyColor;
            }
        }
    }
}
