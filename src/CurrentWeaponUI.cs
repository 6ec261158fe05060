/*
 * Shows the special gun of the ship currently selected in a garage menu, and hides the icon and
 * glow when there is none. OnItemChanged runs on menu item changes and on the current ship's stats
 * changes. Each call moves the stats subscription from the old ship to the new one, then looks the
 * gun up in the database. Ships with a built-in turret use one fixed gun ID instead of their own.
 */
using UnityEngine;
using UnityEngine.UI;

using WelbeVel;
using WelbeVel.Garage;

public class CurrentWeaponUI : MonoBehaviour {
	public Image Image;
	public Image Glow;
	public GarageMenu GarageMenu;

	protected GaragePlayer _garagePlayer;
	
	protected void OnEnable() {
		if(GarageMenu != null) {
			GarageMenu.OnItemChanged += OnItemChanged;
		}
		if(_garagePlayer != null) {
			_garagePlayer.OnShipStatsChanged += OnItemChanged;
		}
	}

	protected void OnDisable() {
		if(GarageMenu != null) {
			GarageMenu.OnItemChanged -= OnItemChanged;
		}
		if(_garagePlayer != null) {
			_garagePlayer.OnShipStatsChanged -= OnItemChanged;
		}
	}

	protected void OnItemChanged() {
		if(_garagePlayer != null) {
			_garagePlayer.OnShipStatsChanged -= OnItemChanged;
		}

		_garagePlayer = GarageMenu.CurrentItem;
		if (_garagePlayer != null) {
			_garagePlayer.OnShipStatsChanged += OnItemChanged;
			// If that fixed gun is not found, the method still returns here, leaving the icon and
			// glow as they were.
			if (_garagePlayer.PlayerShipData.BuildInTurret) {
				SpecialGun gun = Singleton< Database >.Instance.SpecialGuns.Find( a => a.ID == "SpecialC2" );
				if (gun != null) {
					Glow.gameObject.SetActive( true );
					Image.gameObject.SetActive( true );
					Image.sprite = gun.Sprite.Value;
				}
				return;
			}

			if (_garagePlayer != null) {
				string id = _garagePlayer.ShipStats.SpecialGunId;
				SpecialGun gun = Singleton< Database >.Instance.SpecialGuns.Find( a => a.ID == id );
				if (gun != null) {
					Glow.gameObject.SetActive( true );
					Image.gameObject.SetActive( true );
					Image.sprite = gun.Sprite.Value;
				}
				else {
					Glow.gameObject.SetActive( false );
					Image.gameObject.SetActive( false );
				}
			}
		}
		else {
			Glow.gameObject.SetActive( false );
			Image.gameObject.SetActive( false );
		}
	}
}
