/*
 * Serializable pairing of a chest's saved info with the list of items it grants. The parameterless
 * constructor leaves both fields null until they are assigned.
 */
using UnityEngine;
using WelbeVel;
using System.Collections.Generic;

namespace WelbeVel.MiniGames.Treasury
{
    [System.Serializable]
    public class TreasureReward
    {
        public TreasureInfoSaveData TreasureInfo;
        public List<TreasureItem> Rewards;

        public TreasureReward()
        {

        }

        public TreasureReward(TreasureInfoSaveData treasureInfo, List<TreasureItem> rewards)
        {
            TreasureInfo = treasureInfo;
            Rewards = rewards;
        }
    }
}
