/*
 * A treasure reward whose amount is set directly from a gold value. AssignValue stores and returns
 * the value unchanged, and GetTreasury adds the amount to the account's HardCurrency. Duplicate
 * adds another item's amount into this one and reports success, and DebugContent logs the amount.
 */
using I2.Loc;
using UnityEngine;

namespace WelbeVel.MiniGames.Treasury
{
    public class GoldTreasure : TreasureItem
    {
        [SerializeField]
        protected Sprite _icon;

        [SerializeField]
        [Header("Gold")]
        protected int _amount;

        [SerializeField]
        protected GameObject _cardPrefab;

        [SerializeField]
        [Header("Card info")]
        protected Vector4 _cardHDRIColor = new Vector4(3.85f, 2.24f, 1, 3.48f);

        public override string Name
        {
            get { return ScriptLocalization.Get("TreasureChest/Gold"); }
        }

        public static string ItemName
        {
            get { return ScriptLocalization.Get("TreasureChest/Gold"); }
        }

        public override Sprite Icon
        {
            get { return _icon; }
        }

        public override int Amount
        {
            get { return _amount; }
        }

        public override Vector4 CardHDRIColor
        {
            get { return _cardHDRIColor; }
        }

        public override GameObject CardPrefab
        {
            get { return _cardPrefab; }
        }

        public override void GetTreasury()
        {
            // Credits HardCurrency, the same balance that GemTreasure adds to.
            Singleton<Account>.Instance.HardCurrency += Amount;
        }

        public override int AssignValue(int gold)
        {
            _amount = gold;
            return gold;
        }

        public override void DebugContent()
        {
            Debug.Log("Gold: " + _amount);
        }

        public override bool Duplicate(TreasureItem item)
        {
            // Merges without checking the other item's type; the other item's own amount is not
            // changed here.
            _amount += item.Amount;
            return true;
        }
    }
}
