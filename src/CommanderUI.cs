/*
 * Commander selection card: Awake fills the panel and wires a buy button for each currency and a
 * select button. While enabled, it listens to Account.Instance.OnChanged, so the selected marker
 * and the locked state refresh on every account change. A locked commander counts as unlocked once
 * the account owns it, and the price buttons appear only while it is not unlocked and that price
 * is non-zero.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.UI;
using WelbeVel.Utility;

public class CommanderUI : CommanderBase 
{
	public Image Selected;

	[Space]
	public UIButton HardCurrencyButton;
	public UIButton SoftCurrencyButton;

	public UIButton SelectButton;

	private void Awake()
	{
		SetCommanderUI(CommanderData);

		if (HardCurrencyButton != null)
		{
			HardCurrencyButton.Text.text = CommanderData.HardCurrency.ToString();

			HardCurrencyButton.onClick.AddListener(() => { PurchaseCommander(CurrencyType.HardCurrency); });
		}

		if (SoftCurrencyButton != null)
		{
			SoftCurrencyButton.Text.text = CommanderData.SoftCurrency.ConvertToMoney().ToString();

			SoftCurrencyButton.onClick.AddListener(() => { PurchaseCommander(CurrencyType.SoftCurrency); });
		}

		if (SelectButton != null)
		{
			SelectButton.onClick.AddListener(OnSelect);
		}
	}

	protected void OnEnable()
	{
		Account.Instance.OnChanged += OnAccountChanged;

		// Refreshes straight away, because the account may have changed while this card was
		// disabled.
		OnAccountChanged();
	}

	protected void OnDisable()
	{
		Account.Instance.OnChanged -= OnAccountChanged;
	}

	protected void OnAccountChanged()
	{
		if (Selected != null)
		{
			Selected.gameObject.SetActive(Account.Instance.CurrentCommandorIndex == index);
		}

		if (CommanderData.Locked)
		{
			UnLocked(Account.Instance.ContainsCommandor(index), CommanderData);
		}
		else
		{
			UnLocked(true, CommanderData);
		}
	}

	protected override void UnLocked(bool value, CommanderDataObject commanderData)
	{
		base.UnLocked(value, commanderData);
		if (SelectButton != null)
		{
			SelectButton.Interactable = value;
		}

		if (HardCurrencyButton != null)
		{			
			// For example, an owned commander hides both price buttons, and an unowned one with
			// HardCurrency 0 offers only the soft price.
			HardCurrencyButton.gameObject.SetActive(!value && CommanderData.HardCurrency != 0);
		}

		if (SoftCurrencyButton != null)
		{
			SoftCurrencyButton.gameObject.SetActive(!value && CommanderData.SoftCurrency!= 0);
		}
	}

	protected void OnSelect()
	{
		Account.Instance.CurrentCommandorIndex = index;
	}

	protected void PurchaseCommander(CurrencyType currencyType)
	{
		// The price charged matches the button pressed; if PurchaseItem returns false, the
		// commander stays locked.
		if (
			Account.Instance.PurchaseItem(currencyType == CurrencyType.SoftCurrency ? CommanderData.SoftCurrency : CommanderData.HardCurrency, currencyType)
		)
		{
			Account.Instance.UnlockCommandor(index);
		}
	}
}
