/*
 * Every frame, reads the garage's current ship and disables the first customisation tab when the
 * ship has no turret or a built-in one, moving any selection on that tab to index 2; otherwise it
 * re-enables the tab.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Garage;
using WelbeVel.UI;

public class CostumizationButtonsUI : MonoBehaviour 
{
	public GarageMenu GarageMenu;	

	public UISwitchMenu buttonMenu;

	protected GaragePlayer _garagePlayer;	
	
	private void Update()
	{
		_garagePlayer = GarageMenu.CurrentItem;
		if (_garagePlayer.PlayerShipData.NoTurret) {
			buttonMenu.UIButtons [0].Interactable = false;
			if (buttonMenu.SelectedIndex == 0) 
			{
				buttonMenu.SelectedIndex = 2;
			}
			return;
		}
		if (_garagePlayer.PlayerShipData.BuildInTurret) {
			buttonMenu.UIButtons [0].Interactable = false;
			if (buttonMenu.SelectedIndex == 0) 
			{
				buttonMenu.SelectedIndex = 2;
			}
			return;
		} 
		else{
		buttonMenu.UIButtons [0].Interactable = true;
		}
	}
}
