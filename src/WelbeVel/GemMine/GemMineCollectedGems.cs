using UnityEngine;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// The running total of gems collected from the gem mine, kept in the player's saves.
    /// </summary>
    public static class GemMineCollectedGems
    {
        private const string SaveKey = "GemMineCollectedGems";

        public static void AddCollectedGem(int amount)
        {
            PlayerPrefs.SetInt(SaveKey, PlayerPrefs.GetInt(SaveKey, 0) + amount);
        }
    }
}
