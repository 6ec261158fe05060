using UnityEngine;

namespace WelbeVel.MiniGames.Treasury
{
    /// <summary>
    /// The treasures the gem mine's treasury hands out.
    /// </summary>
    public class TreasuryItemsData : ScriptableObject
    {
    }
}
