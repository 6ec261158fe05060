/*
 * Drives a bar of special power buttons: each configured Power entry gets a click listener that
 * raises a special-clicked event for its type, and every label shows the account's stock of that
 * type, refreshed when the account changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using WelbeVel.UI;
using WelbeVel;
using WelbeVel.Analytics;

public class SpecialPowers : MonoBehaviour
{
    [System.Serializable]
    public class Power
    {
        public SpecialType Type;
        public UIButton Button;
        public Text Label;
        public GameObject Infinity;
        [HideInInspector]
        public int Amount;
    }

    public Color NormalColor = Color.white;
    public Color EmptyColor = Color.red;

    public List<Power> Specials = new List<Power>();

    void Start()
    {
        foreach (var item in Specials)
        {
            // Each listener gets its own copy of the type, so every button reports its own power.
            SpecialType temptype = item.Type;

            item.Button.onClick.AddListener(() =>
            {
                Onclick(temptype);
            });

            // The Flamethrower's infinity marker is shown only when the currently selected tank's
            // ID is UK_Crocodile; its Infinity object must be assigned for that case.
            if (item.Type == SpecialType.Flamethrower && Singleton<Database>.Instance.Tanks[Account.Instance.CurrentShipIndex].ID == "UK_Crocodile")
                item.Infinity.SetActive(true);
        }
    }

    protected void OnEnable()
    {
        Singleton<Account>.Instance.OnChanged += OnChanged;
        OnChanged();
    }

    protected void OnDisable()
    {
        Singleton<Account>.Instance.OnChanged -= OnChanged;
    }

    void Onclick(SpecialType type)
    {
        // Each click requests one use of the power.
        EventManager.SpecialClicked(type, 1);
    }

    void OnSpecialAmountReceived(SpecialType type, int amount)
    {
        Debug.Log("Special recieved: " + type.ToString());
        Power power = Specials.Find(x => x.Type == type);
        if (power != null)
        {
            power.Amount = amount;
            power.Label.text = amount.ToString();
            power.Label.color = amount == 0 ? Color.red : Color.white;
            Account.Instance.AccountChanged();
        }
    }

    /// <summary>
    /// Types missing from the account show 0; counts above zero use NormalColor and others
    /// EmptyColor.
    /// </summary>
    void OnChanged()
    {
        foreach (var item in Specials)
        {
            if (Account.Instance.SpecialPowerAmounts.ContainsKey(item.Type))
            {
                int amount = Account.Instance.SpecialPowerAmounts[item.Type];
                item.Label.text = amount.ToString();
                item.Label.color = amount > 0 ? NormalColor : EmptyColor;
            }
            else
            {
                item.Label.text = "0";
                item.Label.color = EmptyColor;
            }
        }
    }
}
