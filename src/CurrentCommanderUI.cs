/*
 * Shows whichever commander the account has selected: on enable and on every account change, it
 * copies that index, updates the avatar for the locked state and refills the panel.
 */
using UnityEngine.UI;
using WelbeVel;

public class CurrentCommanderUI : CommanderBase
{
	protected void OnEnable()
	{
		Account.Instance.OnChanged += OnAccountChanged;

		OnAccountChanged();
	}

	protected void OnDisable()
	{
		Account.Instance.OnChanged -= OnAccountChanged;
	}

	protected void OnAccountChanged()
	{
		index = Account.Instance.CurrentCommandorIndex;

		if (CommanderData.Locked)
		{
			UnLocked(Account.Instance.ContainsCommandor(index), CommanderData);
		}
		else
		{
			UnLocked(true, CommanderData);
		}

		SetCommanderUI(CommanderData);
	}	
}
