/*
 * Keeps the game's content catalog as inspector-editable lists of serializable records and hands
 * entries out by ID or enum type. Records carry either a direct asset reference or a path string.
 * Most lookup methods find the entry with List.Find, log an error when nothing matches, and
 * otherwise pass it to the matching Init method. That method fetches any missing asset through
 * UtilityFunctions.GetAsset and stores it on the record, so later lookups reuse it. At Start the
 * component writes fixed Chinese names and descriptions into special guns and missions by list
 * position, and multiplies every special gun price by ten.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;
using WelbeVel.Utility;

public partial class Database : Singleton<Database> {
    [System.Serializable]
    public class Tank {
        public string ID;
        public GameObject Prefab;
        public bool ShopItem;
        public TankType TankType;

        /// <summary>
        /// Empty by default, which makes the Init step skip the fetch and leaves Prefab as assigned
        /// in the inspector.
        /// </summary>
        public string Path = string.Empty;
    }

    [System.Serializable]
    public class Projectile {
        public ProjectileType Type;
        public GameObject Shell;
        public GameObject HitEffect;
        public ProjectileData ProjectileData;

        public string Path = string.Empty;
        public string HitEffectPath = string.Empty;
    }

    [System.Serializable]
    public class Gun {
        public string ID;
        public GameObject Prefab;

        public string Path = string.Empty;
    }

    [System.Serializable]
    public class Flag {
        public string ID;
        public Sprite Icon;
        public Texture Texture;
        public FlagCategory FlagCat;

        public string Path = string.Empty;
        public string Path2 = string.Empty;
    }

    [System.Serializable]
    public class Ship {
        public string ID;
        public GameObject Prefab;
        public GameObject PlaceHolder;
        public bool ShopItem;
        public FactionType FactionType;

        public string Path = string.Empty;
        public string PlaceholderPath = string.Empty;
    }

    [System.Serializable]
    public class Enemy {
        public TankType Type;
        public GameObject Prefab;

        public string Path = string.Empty;
    }

    [System.Serializable]
    public class Pickup {
        public PickupType Type;
        public GameObject Prefab;

        public string Path = string.Empty;
    }

    [System.Serializable]
    public class Dialogue {
        public string DialogueID;
        public DialogueData DialogueData;
    }

    [System.Serializable]
    public class DialogueCharacter {
        public DialogueCharacterID DialogueCharacterID;
        public string Name;
        public Sprite Sprite;

        public string Path = string.Empty;
    }
}


public partial class Database : Singleton<Database> {
    /// <summary>
    /// Inspector-filled catalogs searched by the Get methods below; Find returns the first match,
    /// so an entry whose key duplicates an earlier one is never returned by a lookup.
    /// </summary>
    public List<Database.Projectile> Projectiles = new List<Database.Projectile>();
    public List<Database.Tank> Tanks = new List<Database.Tank>();
    public List<Database.Enemy> Enemies = new List<Database.Enemy>();
    public List<Database.Gun> Guns = new List<Database.Gun>();
    /// <summary>
    /// GetSpecialGunsData assigns names by index, so reordering this list changes which text each
    /// gun receives.
    /// </summary>
    public List<SpecialGun> SpecialGuns = new List<SpecialGun>();
    public List<Database.Pickup> Pickups = new List<Database.Pickup>();
    public List<Database.Dialogue> Dialogues = new List<Database.Dialogue>();
    public List<Database.DialogueCharacter> DialogueCharacters = new List<Database.DialogueCharacter>();
    public List<Database.Flag> Flags = new List<Database.Flag>();
    public List<CommanderDataObject> Commanders = new List<CommanderDataObject>();
    /// <summary>
    /// Indexed by level minus one in GetMission and by position in SetMissionData, so list order
    /// defines both the level number and the text each mission gets.
    /// </summary>
    public List<MissionDataObject> Missions = new List<MissionDataObject>();
    /// <summary>
    /// SetMissionData writes index 0, so Start needs at least one entry here or the indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public List<SpecialMissionDataObject> SpecialMissions = new List<SpecialMissionDataObject>();

    /// <summary>
    /// Runs once when the component starts; all three steps change the shared list entries in
    /// place, so anything reading them before Start sees the inspector values.
    /// </summary>
    private void Start() {
        GetSpecialGunsData();
        SetMissionData();
        SetSpecialGun();
    }

    /// <summary>
    /// 更新特殊武器的价格。
    /// </summary>
    private void SetSpecialGun() {
        for (int i = 0; i < SpecialGuns.Count; i++) {
            // Each call multiplies again: a price of 50 becomes 500 after one call and 5000 after
            // a second; here only Start calls it.
            SpecialGuns[i].Price *= 10;
        }
    }

    /// <summary>
    /// Assigns fixed text by position: indexes 0 through 5 get their own subtitle and description.
    /// An entry at index 6 or beyond falls through the switch with empty strings.
    /// </summary>
    private void GetSpecialGunsData() {
        for (int i = 0; i < SpecialGuns.Count; i++) {
            string SubTitle = "";
            string Description = "";

            switch (i) {
                case 0: {
                        SubTitle = "机枪 A-285";
                        Description = "一架保养得非常好的老旧机枪塔.机枪射速非常快,但伤害较低.";
                        break;
                    }
                case 1: {
                        SubTitle = "机枪 B-300";
                        Description = "市场上最新型机枪之一,非常适合向你的敌人倾泻更多得子弹.";
                        break;
                    }
                case 2: {
                        SubTitle = "榴弹发射器 A-310";
                        Description = "一架单管装榴弹发射器,A310是战争中常用的廉价型号.";
                        break;
                    }
                case 3: {
                        SubTitle = "榴弹发射器 B-254";
                        Description = "市场上最新的款式,这款野兽榴弹发射器采用双发射炮,可提供双倍的火力.";
                        break;
                    }
                case 4: {
                        SubTitle = "导弹发射器 A-450";
                        Description = "一架老旧但强大的炮台,这种装置用热能导弹摧毁敌人,它在击中后会造成毁灭性的伤害。";
                        break;
                    }
                case 5: {
                        SubTitle = "导弹发射器 B-820";
                        Description = "一架具有恐怖摧毁能力的武器平台,市场上的绝版,它能射毁灭性的热寻导弹，最后只留下灰烬。";
                        break;
                    }
            }

            // Written for every entry, so the inspector Name and Description are replaced even
            // when the switch matched no case.
            SpecialGuns[i].Name = SubTitle;
            SpecialGuns[i].Description = Description;
        }
    }

    /// <summary>
    /// Same positional pattern as the special guns, with cases for indexes 0 through 38; an entry
    /// at index 39 or beyond is given empty subtitle and description.
    /// </summary>
    private void SetMissionData() {
        for (int i = 0; i < Missions.Count; i++) {
            string SubTitle = "";
            string Description = "";

            switch (i) {
                case 0: {
                        SubTitle = "新科技";
                        Description = "测试你新的机甲";
                        break;
                    }
                case 1: {
                        SubTitle = "完成的第一个任务";
                        Description = "学习如何操控\n- 调查干扰";
                        break;
                    }
                case 2: {
                        SubTitle = "卡巴格骚乱";
                        Description = "- 击败卡巴格的叛乱分子";
                        break;
                    }
                case 3: {
                        SubTitle = "行动 120:战争掠夺";
                        Description = "- 破坏卡巴格补给";
                        break;
                    }
                case 4: {
                        SubTitle = "行动 125:平民";
                        Description = "- 护送卡巴格平民到安全位置";
                        break;
                    }
                case 5: {
                        SubTitle = "行动 126:防御路障";
                        Description = "- 击退埋伏";
                        break;
                    }
                case 6: {
                        SubTitle = "追逃信使";
                        Description = "- 不要让信使逃脱";
                        break;
                    }
                case 7: {
                        SubTitle = "消灭援军";
                        Description = "- 拦截敌人增援部队";
                        break;
                    }
                case 8: {
                        SubTitle = "援助雷达巴德";
                        Description = "- 击败剩余的增援部队，前往雷达巴德";
                        break;
                    }
                case 9: {
                        SubTitle = "行动 133:城市安全";
                        Description = "- 保护雷达巴德城的安全";
                        break;
                    }
                case 10: {
                        SubTitle = "行动 136:平民";
                        Description = "- 护送雷达巴德平民";
                        break;
                    }
                case 11: {
                        SubTitle = "行动 139:防御";
                        Description = "- 击败入侵者";
                        break;
                    }
                case 12: {
                        SubTitle = "突击炮";
                        Description = "- 伏击突击炮部队";
                        break;
                    }
                case 13: {
                        SubTitle = "行动 209: 战术撤退";
                        Description = "- 撤退到西帕梅诺";
                        break;
                    }
                case 14: {
                        SubTitle = "生死突击1";
                        Description = "- 守住桥梁，击退敌人的攻击";
                        break;
                    }
                case 15: {
                        SubTitle = "行动 213: 防空";
                        Description = "- 摧毁石油提炼设备";
                        break;
                    }
                case 16: {
                        SubTitle = "生死突击2";
                        Description = "- 击退敌人的攻击";
                        break;
                    }
                case 17: {
                        SubTitle = "行动 221:战术撤退";
                        Description = "- 再次撤退到西帕梅诺";
                        break;
                    }
                case 18: {
                        SubTitle = "擒王";
                        Description = "- 击败彗星";
                        break;
                    }
                case 19: {
                        SubTitle = "生死突击3";
                        Description = "- 击退敌人的攻击";
                        break;
                    }
                case 20: {
                        SubTitle = "行动 225: 敌人营地";
                        Description = "- 歼灭营地内的敌人";
                        break;
                    }
                case 21: {
                        SubTitle = "推进";
                        Description = "- 清除道路上的敌人";
                        break;
                    }
                case 22: {
                        SubTitle = "解放西帕梅诺";
                        Description = "- 清除城市中的敌军";
                        break;
                    }
                case 23: {
                        SubTitle = "擒王";
                        Description = "- 击败毁灭者";
                        break;
                    }
                case 24: {
                        SubTitle = "解放使馆基地";
                        Description = "- 清空使馆基地内的敌人";
                        break;
                    }
                case 25: {
                        SubTitle = "解放雷达巴德";
                        Description = "- 清空雷达巴德内的敌人";
                        break;
                    }
                case 26: {
                        SubTitle = "解放卡巴格";
                        Description = "- 清空卡巴格内的敌人";
                        break;
                    }
                case 27: {
                        SubTitle = "最后的战斗:利维坦";
                        Description = "- 击败利维坦";
                        break;
                    }
                case 28: {
                        SubTitle = "初至";
                        Description = "- 摧毁所有巡逻队";
                        break;
                    }
                case 29: {
                        SubTitle = "新领土";
                        Description = "- 接管仓库";
                        break;
                    }
                case 30: {
                        SubTitle = "战术目标";
                        Description = "- 击败毁灭者";
                        break;
                    }
                case 31: {
                        SubTitle = "转折点";
                        Description = "- 接管机场";
                        break;
                    }
                case 32: {
                        SubTitle = "推进";
                        Description = "- 摧毁防空炮";
                        break;
                    }
                case 33: {
                        SubTitle = "生存希望";
                        Description = "- 解放城市";
                        break;
                    }
                case 34: {
                        SubTitle = "结束的开始:利维坦";
                        Description = "- 保卫城市";
                        break;
                    }
                case 35: {
                        SubTitle = "第二次打击";
                        Description = "- 消灭所有敌对势力";
                        break;
                    }
                case 36: {
                        SubTitle = "恶意收购";
                        Description = "- 主张领土";
                        break;
                    }
                case 37: {
                        SubTitle = "报复";
                        Description = "- 尽快到达目的地";
                        break;
                    }
                case 38: {
                        SubTitle = "残忍";
                        Description = "- 接管村庄";
                        break;
                    }
            }

            Missions[i].SubTitle = SubTitle;
            Missions[i].Description = Description;
        }

        // Only the first special mission gets text here; any further entries keep their inspector
        // values.
        SpecialMissions[0].SubTitle = "行动 X:营救";
        SpecialMissions[0].Description = " - 找到你的友军\n - 帮助他们逃脱";
    }

    /// <summary>
    /// Level is one-based: level 1 returns Missions[0], and level 0 or any negative value is
    /// clamped to index 0 by Mathf.Max. A level above Missions.Count throws
    /// ArgumentOutOfRangeException from the list indexer.
    /// </summary>
    public MissionDataObject GetMission(int level) {
        return Missions[Mathf.Max(level - 1, 0)];
    }

    /// <summary>
    /// Same one-based clamping as GetMission, applied to SpecialMissions; level 3 returns index 2.
    /// </summary>
    public SpecialMissionDataObject GetSpecialMission(int level) {
        return SpecialMissions[Mathf.Max(level - 1, 0)];
    }

    /// <summary>
    /// Compares each entry's name with ordinary case-sensitive string equality and returns null
    /// after logging when nothing matches; no Init step runs for commanders.
    /// </summary>
    public CommanderDataObject GetCommander(string Name) {
        CommanderDataObject data = Commanders.Find(x => x.name == Name);
        if (data == null) Debug.LogError("Unable to find Commander!");
        return data;
    }

    /// <summary>
    /// Returns null after logging when the ID is absent; otherwise the entry comes back with Prefab
    /// filled from Path if it was empty.
    /// </summary>
    public Database.Gun GetGun(string ID) {
        Database.Gun data = Guns.Find(x => x.ID == ID);
        if (data == null) Debug.LogError("Unable to find Gun! ID: " + ID);
        else InitGun(data);
        return data;
    }

    /// <summary>
    /// String-keyed lookup by ID; the int overload below reads by list position instead.
    /// </summary>
    public Database.Tank GetTank(string ID) {
        Database.Tank data = Tanks.Find(x => x.ID == ID);
        if (data == null) Debug.LogError("Unable to find Ship: " + ID);
        else InitTank(data);
        return data;
    }

    /// <summary>
    /// An index outside 0 to Tanks.Count - 1 throws from the list indexer; the entry passes through
    /// InitTank before it is returned.
    /// </summary>
    public Tank GetTank(int index) {
        Database.Tank data = Tanks[index];
        if (data == null) Debug.LogError("Unable to find Ship!");
        InitTank(data);
        return data;
    }

    /// <summary>
    /// Reads the ShipObject on the tank's prefab and casts its ShipData to PlayerShipData. The
    /// explicit cast throws InvalidCastException when the asset is another ShipDataObject type.
    /// </summary>
    public PlayerShipData GetTankData(int index) {
        return (PlayerShipData)GetTank(index).Prefab.GetComponent<ShipObject>().ShipData;
    }

    /// <summary>
    /// First enemy whose Type matches, with its Prefab filled from Path when needed.
    /// </summary>
    public Database.Enemy GetEnemy(TankType type) {
        Database.Enemy data = Enemies.Find(x => x.Type == type);
        if (data == null) Debug.LogError("Unable to find Enemy!");
        else InitEnemy(data);
        return data;
    }

    /// <summary>
    /// First projectile whose Type matches; InitProjectile fills Shell and HitEffect independently.
    /// </summary>
    public Database.Projectile GetProjectile(ProjectileType type) {
        Database.Projectile data = Projectiles.Find(x => x.Type == type);
        if (data == null) Debug.LogError("Unable to find Projectile!");
        else InitProjectile(data);
        return data;
    }

    /// <summary>
    /// First pickup whose Type matches, with its Prefab filled from Path when needed.
    /// </summary>
    public Database.Pickup GetPickup(PickupType type) {
        Database.Pickup data = Pickups.Find(x => x.Type == type);
        if (data == null) Debug.LogError("Unable to find Pickup!");
        else InitPickup(data);
        return data;
    }

    /// <summary>
    /// A missing ID and an entry whose DialogueData is null end the same way: one logged error and
    /// a null return.
    /// </summary>
    public DialogueData GetDialogueData(string ID) {
        Database.Dialogue dialogue = Dialogues.Find(x => x.DialogueID == ID);
        DialogueData data = dialogue != null ? dialogue.DialogueData : null;
        if (data == null) Debug.LogError("Unable to find DialogueData!");
        return data;
    }

    /// <summary>
    /// First character with a matching ID, with the portrait Sprite filled from Path when needed.
    /// </summary>
    public Database.DialogueCharacter GetDialogueCharacter(DialogueCharacterID ID) {
        Database.DialogueCharacter data = DialogueCharacters.Find(x => x.DialogueCharacterID == ID);
        if (data == null) Debug.LogError("Unable to find DialogueCharacter!");
        else InitDialogueCharacter(data);
        return data;
    }

    /// <summary>
    /// Logs nothing when the ID is missing: Find yields null and InitFlag ignores null, so the
    /// caller simply receives null.
    /// </summary>
    public Database.Flag GetFlag(string ID) {
        Database.Flag data = Flags.Find(x => x.ID == ID);
        InitFlag(data);
        return data;
    }

    /// <summary>
    /// Fetches only while the slot is null and a path is set, and stores the result on the entry,
    /// so the next lookup skips GetAsset. If GetAsset yields null, the slot stays empty and the
    /// fetch repeats on every lookup.
    /// </summary>
    private void InitGun(Database.Gun obj) {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path)) {
            obj.Prefab = UtilityFunctions.GetAsset<GameObject>(obj.Path);
        }
    }

    /// <summary>
    /// Fills both ship assets independently, so a ship with only a placeholder path still gets its
    /// PlaceHolder.
    /// </summary>
    private void InitShip(Database.Ship obj) {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path)) {
            obj.Prefab = UtilityFunctions.GetAsset<GameObject>(obj.Path);
        }
        if (obj.PlaceHolder == null && !string.IsNullOrEmpty(obj.PlaceholderPath)) {
            obj.PlaceHolder = UtilityFunctions.GetAsset<GameObject>(obj.PlaceholderPath);
        }
    }

    private void InitTank(Database.Tank obj) {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path)) {
            obj.Prefab = UtilityFunctions.GetAsset<GameObject>(obj.Path);
        }
    }

    private void InitEnemy(Database.Enemy obj) {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path)) {
            obj.Prefab = UtilityFunctions.GetAsset<GameObject>(obj.Path);
        }
    }

    /// <summary>
    /// Shell and HitEffect are checked separately, so a projectile can have either one without the
    /// other.
    /// </summary>
    private void InitProjectile(Database.Projectile obj) {
        if (obj.Shell == null && !string.IsNullOrEmpty(obj.Path)) {
            obj.Shell = UtilityFunctions.GetAsset<GameObject>(obj.Path);
        }
        if (obj.HitEffect == null && !string.IsNullOrEmpty(obj.HitEffectPath)) {
            obj.HitEffect = UtilityFunctions.GetAsset<GameObject>(obj.HitEffectPath);
        }
    }

    private void InitPickup(Database.Pickup obj) {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path)) {
            obj.Prefab = UtilityFunctions.GetAsset<GameObject>(obj.Path);
        }
    }

    /// <summary>
    /// Public and null-tolerant, unlike the private Init methods, so GetFlag and InitFlag(List) can
    /// pass entries without checking them first.
    /// </summary>
    public void InitFlag(Database.Flag obj) {
        if (obj != null) {
            if (obj.Icon == null && !string.IsNullOrEmpty(obj.Path)) {
                obj.Icon = UtilityFunctions.GetAsset<Sprite>(obj.Path, obj.Path);
            }
            //texture
            if (obj.Texture == null && !string.IsNullOrEmpty(obj.Path2)) {
                obj.Texture = UtilityFunctions.GetAsset<Texture>(obj.Path2);
            }

        }
    }

    /// <summary>
    /// Fills every flag in the given list, for example Flags itself, with one GetAsset call per
    /// missing asset; a null list makes the foreach throw.
    /// </summary>
    public void InitFlag(List<Database.Flag> flags) {
        foreach (Database.Flag flag in flags) {
            InitFlag(flag);
        }
    }

    /// <summary>
    /// Same fill for the portrait, using the same two-argument GetAsset call as flag icons.
    /// </summary>
    private void InitDialogueCharacter(Database.DialogueCharacter obj) {
        if (obj.Sprite == null && !string.IsNullOrEmpty(obj.Path)) {
            obj.Sprite = UtilityFunctions.GetAsset<Sprite>(obj.Path, obj.Path);
        }
    }
}
