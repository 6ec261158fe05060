using UnityEngine;

namespace WelbeVel.MiniGames.Treasury
{
    /// <summary>
    /// One reward of a treasure: it takes its value, shows a card, merges with a like reward and
    /// pays the player.
    /// </summary>
    public abstract class TreasureItem : ScriptableObject
    {
        public abstract string Name { get; }
        public abstract Sprite Icon { get; }
        public abstract int Amount { get; }
        public abstract Vector4 CardHDRIColor { get; }
        public abstract GameObject CardPrefab { get; }

        public abstract void GetTreasury();

        /// <summary>
        /// Sets the reward from a value in gold; returns the value it used.
        /// </summary>
        public abstract int AssignValue(int gold);

        public abstract bool Duplicate(TreasureItem item);

        public virtual void DebugContent()
        {
            Debug.Log(Name + ": " + Amount);
        }
    }
}
