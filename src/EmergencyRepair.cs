/*
 * Handles the emergency-repair menu: declining kills the player, closes the menu and plays the
 * death on the first PlayerHealth found, while the ad reward path repairs the ship instead.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Analytics;
using WelbeVel.UI;

public class EmergencyRepair : MonoBehaviour
{
    public void WatchAd()
    {
    }

    private void OnAdComplete()
    {
        AnalyticsManager.CreateEvent("VideoRewards", "Endless Emergency Repair");
        Singleton<LoadInScenes>.Instance.ShowAdvertisement = false;
        EventManager.EmergencyRepairShip();
        MenuManager.Instance.CloseMenu("EmergencyRepair");
    }

    public void Close()
    {
        EventManager.PlayerKilled();
        MenuManager.Instance.CloseMenu("EmergencyRepair");

        var playerHealth = FindObjectOfType<PlayerHealth>();
        // FindObjectOfType returns null when no active PlayerHealth exists, and PlayDeath is then
        // skipped.
        if (playerHealth != null)
        {
            playerHealth.PlayDeath();
        }
    }
}
