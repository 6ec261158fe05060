/*
 * A treasure reward that grants hard currency. AssignValue turns a gold value into one gem per
 * started 500 gold, and GetTreasury adds that amount to the account. Duplicate merges another
 * item's amount into this one. The other members expose the icon, card prefab, card color and
 * localized name set in the Inspector.
 */
using UnityEngine;
using WelbeVel;
using I2.Loc;

namespace WelbeVel.MiniGames.Treasury
{
    public class GemTreasure : TreasureItem
    {
        [SerializeField]
        protected Sprite _icon;

        [Header("Gems")]
        [SerializeField]
        protected int _amount;

        [SerializeField]
        protected GameObject _cardPrefab;

        [Header("Card info")]
        [SerializeField]
        protected Vector4 _cardHDRIColor = new Vector4(3.85f, 2.24f, 1, 3.48f);

        public override string Name
        {
            get { return ScriptLocalization.Get("TreasureChest/Gem"); }
        }

        public static string ItemName
        {
            get { return ScriptLocalization.Get("TreasureChest/Gem"); }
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
            Singleton<Account>.Instance.HardCurrency += _amount;
        }

        public override int AssignValue(int gold)
        {
            // Rounds up: 1 to 500 gold gives 1 gem, 501 gives 2 and 0 gives 0. The full gold value
            // is still returned to the caller.
            _amount = Mathf.CeilToInt(gold / 500f);
            return gold;
        }

        public override bool Duplicate(TreasureItem item)
        {
            // Adds the other item's Amount whatever its type, and always reports the merge as
            // done.
            _amount += item.Amount;
            return true;
        }
    }
}
