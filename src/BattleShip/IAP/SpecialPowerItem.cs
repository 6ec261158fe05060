/*
 * Serializable pair of a special power type and a count, so Unity can store it as a field of other
 * components.
 */
using UnityEngine;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.Stores;

namespace BattleShip.IAP
{
    [System.Serializable]
    public class SpecialPowerItem
    {
        public SpecialType SpecialType;
        public int Amount;
    }
}
