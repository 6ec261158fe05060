/*
 * Mirrors the garage's selected ship into every assigned name Text and flag Image, looking up the
 * menu registered as "Shop" in Start and refreshing on each OnItemChanged event.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Garage;

public class CurrentShipUI : MonoBehaviour
{
    public Text[] NameTexts;

    protected GarageMenu _garageMenu;
    public Image[] Flags;

    public void Start()
    {
        _garageMenu = ItemSelect<GaragePlayer>.GetInstance("Shop") as GarageMenu;
        _garageMenu.OnItemChanged += OnItemChanged;

        OnItemChanged();
    }

    protected void OnItemChanged()
    {
        // With no current item nothing is written, so the texts and flags keep their previous
        // values.
        if (_garageMenu.CurrentItem != null)
        {
            for(int i = 0; i < NameTexts.Length; i++)
            {
                if (NameTexts[i] != null)
                {
                    NameTexts[i].text = _garageMenu.CurrentItem.Data.UIFriendlyName;
                }
            }

            for (int i = 0; i < Flags.Length; i++)
            {
                if (Flags[i] != null)
                {
                    Flags[i].sprite = _garageMenu.CurrentItem.Data.UIFlag;
                }
            }
        }
    }


}
