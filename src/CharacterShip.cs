/*
 * Spawns a vehicle from a database entry and builds its weapons, stats and cosmetic parts.
 * SpawnShip drives the sequence: it looks up the prefab, loads saved stats for player-controlled
 * ships, instantiates the model under SpawnParent, and then InitializeShip creates one Fireable
 * per gun slot. Each Fireable is filled with gun instances through virtual hooks that derived
 * classes override for guns, projectiles, sounds and values. Stats are stored as XML under a
 * per-ID key, and each Save raises OnShipStatsChanged. Skins, flags and special guns are applied
 * afterwards to the spawned model and to the guns already listed in the Fireables.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ShipStore;
using System.Linq;
using WelbeVel.Serialize;
using Random = UnityEngine.Random;

public class CharacterShip : Ship
{
    [Header("CharacterShip Initialization")]
    public Transform SpawnParent;
    /// <summary>
    /// Starts null, so a first SetSpecialGun(null) returns at once, while a first SetSpecialGun("")
    /// clears and stores the empty ID.
    /// </summary>
    protected string specialGunId;
    public LayerMask FireLayer;
    public Action OnShipStatsChanged;
    public Action OnShipSpawned;

    /// <summary>
    /// Keeps Unity from serializing this runtime-only list of spawned special gun objects.
    /// </summary>
    [NonSerialized]
    public List<GameObject> SpecialGuns = new List<GameObject>();

    protected SetVehicleStats _setVehicleStats;
    protected FlagSpawner flagSpawner;
    /// <summary>
    /// Filled in slot order by InitializeShip, one entry per gun slot, and read later by
    /// SetSpecialGun to find each gun's special spawn points.
    /// </summary>
    protected List<Fireable> _fireables = new List<Fireable>();

    public ShipDataObject Data { get; protected set; }
    public ShipStats ShipStats { get; protected set; }
    public TurretType SpecialGunType { get; protected set; }

    public List<Fireable> Fireables { get { return _fireables; } }

    public ShipInfo ShipInfo { get; protected set; }

    // Read only
    public string ShipID { get; protected set; }
    /// <summary>
    /// False in the base class, so SpawnShip skips Load, and guns get their values with the
    /// non-player flag.
    /// </summary>
    public virtual bool IsPlayerController { get { return false; } }

    /// <summary>
    /// Looks up the component on first access and caches it in _setVehicleStats for later reads.
    /// </summary>
    protected SetVehicleStats setVehicleStats
    {
        get
        {
            if (_setVehicleStats == null)
            {
                _setVehicleStats = GetComponent<SetVehicleStats>();
            }
            return _setVehicleStats;
        }
    }

    public virtual void SpawnShip(string ID)
    {
        Database.Tank shipObject = Database.Instance.GetTank(ID);

        if (shipObject != null)
        {
            ShipID = ID;

            // Data is taken from the prefab before Load runs, so Load can read the Locked flag
            // when it has to build default stats.
            var plyrShip = shipObject.Prefab.GetComponent<ShipObject>();
            if (plyrShip != null)
                Data = plyrShip.ShipData;
            // Only player-controlled ships read saved stats here; other ships keep whatever
            // ShipStats they already had.
            if (IsPlayerController)
            {
                Load();
            }

            // Instantiate Ship            
            InstantiateShip(shipObject.Prefab);

            // Get Guns with correct Slot Index
            InitializeShip(ShipObject);

            TrackMovement trackedVehicle = GetComponent<TrackMovement>();
            if (trackedVehicle != null)
            {
                trackedVehicle.Initialize();
            }
        }
        else
        {
            Debug.Log("No data object was found with ID: " + ID);
        }

        // The event is raised even when the ID was not found and nothing was spawned.
        if (OnShipSpawned != null)
            OnShipSpawned();
        // Runs after the unknown-ID branch too, where Data is left from an earlier spawn, or is
        // still null before any spawn and then has no name to set.
        if (Data != null)
            setUIFriendlyName();
    }

    public ShipObject ShipObject { get; set; }


    /// <summary>
    /// Maps a fixed set of English vehicle names to localized display names by rewriting
    /// Data.UIFriendlyName in place. Any other name, including one that has already been replaced,
    /// is only logged.
    /// </summary>
    public void setUIFriendlyName()
    {
        if (Data.UIFriendlyName == "E-102 Spider")
        {
            Data.UIFriendlyName = "机甲 E-102";
        }
        else if (Data.UIFriendlyName == "LQ-84i Trampler")
        {
            Data.UIFriendlyName = "特兰普勒 LQ-84i";
        }
        else if (Data.UIFriendlyName == "AMN.010")
        {
            Data.UIFriendlyName = "安姆 010";
        }
        else if (Data.UIFriendlyName == "976-AZQEE Typhoon")
        {
            Data.UIFriendlyName = "台风 976";
        }

        else if (Data.UIFriendlyName == "E-302R Tarantula")
        {
            Data.UIFriendlyName = "狼蛛 E-302R";
        }
        else if (Data.UIFriendlyName == "DWN.016-ELM")
        {
            Data.UIFriendlyName = "德恩 016";
        }
        else if (Data.UIFriendlyName == "978-AZQEE Red Sun")
        {
            Data.UIFriendlyName = "红太阳*阿兹奎";
        }

        else if (Data.UIFriendlyName == "Babylon")
        {
            Data.UIFriendlyName = "巴比伦";
        }
        else if (Data.UIFriendlyName == "Aquila")
        {
            Data.UIFriendlyName = "阿奎拉";
        }
        else if (Data.UIFriendlyName == "Proximo")
        {
            Data.UIFriendlyName = "普罗西莫";
        }
        else if (Data.UIFriendlyName == "Archangel")
        {
            Data.UIFriendlyName = "阿尔汉格尔";
        }
        else if (Data.UIFriendlyName == "Supplies")
        {
            Data.UIFriendlyName = "物资";
        }
        else if (Data.UIFriendlyName == "Leopard II")
        {
            Data.UIFriendlyName = "豹2";
        }
        else if (Data.UIFriendlyName == "M1 Abrams")
        {
            Data.UIFriendlyName = "艾布拉姆";
        }
        else
            Debug.Log("未知机甲名称:" + Data.UIFriendlyName);
    }

    protected virtual void InitializeShip(ShipObject obj)
    {
        ShipDataObject Data = obj.ShipData;
        if (Data == null) return;

        this.Data = Data;

        // Loop through the ship's gun slots
        for (int i = 0; i < obj.GunSlots.Count; i++)
        {
            Fireable fire = AddFireableComponent();
            _fireables.Add(fire);

            // Assign basic info to the fireable component
            fire.SlotType = obj.GunSlots[i].SlotType;
            fire.Controllable = obj.GunSlots[i].Controllable;
            fire.ProjectileType = GetProjectileForSlot(fire.SlotType);
            fire.FireLayer = FireLayer;
            fire.FireClips = SetSoundForSlot(fire.SlotType);

            float damage;
            float fireRate;
            float range;
            // The base hook returns damage 1, fire rate 1 and range 400; subclasses supply real
            // values per slot.
            GetGunValues(fire.SlotType, out damage, out fireRate, out range);
            fire.SetGunValues(damage, fireRate, range, IsPlayerController);

            // Loop through the list of spawn locations and instantiate a gun
            GameObject gun = GetGunForSlot(fire.SlotType, fire.Controllable);

            // The base GetGunForSlot returns null, so in the base class Fireables keep their
            // values but get no gun models.
            if (gun == null) continue;
            // Each location gets its own gun copy. RotationLimit is indexed by the same j, so it
            // needs at least as many entries as Locations.
            for (int j = 0; j < obj.GunSlots[i].Locations.Count; j++)
            {
                // A null location falls back to this ship's own transform, so the gun is still
                // created.
                Transform parent = obj.GunSlots[i].Locations[j] != null ? obj.GunSlots[i].Locations[j] : transform;
                GameObject g = Instantiate(gun, parent);

                // Resetting the local transform places the gun at its mount's origin with the
                // mount's rotation and scale.
                g.transform.localPosition = Vector3.zero;
                g.transform.localEulerAngles = Vector3.zero;
                g.transform.localScale = Vector3.one;

                // Reference the gun compoenent and set some of its variables
                Gun gn = g.GetComponent<Gun>();

                gn.SetRotationLimit(obj.GunSlots[i].RotationLimit[j]);
                OnGunSpawned(gn);
                fire.Guns.Add(gn);
            }
            fire.OnMyGunUpdated();
        }
    }

    protected virtual void OnGunSpawned(Gun gun) { }

    /// <summary>
    /// Replaces the guns of an already built slot. It needs an existing Fireable whose SlotType
    /// matches (First throws otherwise) and a GunSlots entry for the same slot on ShipObject.
    /// </summary>
    protected void SetGunForSlot(SlotType slot, GameObject gun)
    {
        // Get Fireable with reference to the same slot
        Fireable fire = GetComponents<Fireable>().First(x => x.SlotType == slot);

        // Get Slot location that reference the same slot
        int slotLocation = ShipObject.GunSlots.FindIndex(x => x.SlotType == slot);

        // Remove old guns
        for (int i = 0; i < fire.Guns.Count; i++)
        {
            // Old gun objects are destroyed before the list is cleared, so they do not stay in the
            // scene without a reference.
            Destroy(fire.Guns[i].gameObject);
        }

        fire.Guns.Clear();

        for (int k = 0; k < ShipObject.GunSlots[slotLocation].Locations.Count; k++)
        {
            Transform parent = ShipObject.GunSlots[slotLocation].Locations[k] != null ? ShipObject.GunSlots[slotLocation].Locations[k] : transform;
            GameObject g = Instantiate(gun, parent);

            g.transform.localPosition = Vector3.zero;
            g.transform.localEulerAngles = Vector3.zero;
            g.transform.localScale = Vector3.one;

            // Reference the gun compoenent and set some of its variables
            Gun gn = g.GetComponent<Gun>();
            // Unlike InitializeShip, this path sets Parent and does not call OnGunSpawned.
            gn.Parent = transform;
            gn.SetRotationLimit(ShipObject.GunSlots[slotLocation].RotationLimit[k]);
            fire.Guns.Add(gn);
        }
    }

    protected virtual AudioClip[] SetSoundForSlot(SlotType slot)
    {
        return null;
    }

    protected virtual void InstantiateShip(GameObject ship)
    {
        // A null SpawnParent falls back to this transform, but SetSkin and SetFlag read
        // SpawnParent directly and need it assigned.
        Transform parent = SpawnParent != null ? SpawnParent : transform;
        GameObject s = Instantiate(ship, parent);

        s.transform.localPosition = Vector3.zero;
        s.transform.localEulerAngles = Vector3.zero;
        s.transform.localScale = Vector3.one;

        ShipObject = s.GetComponent<ShipObject>();
        ShipInfo = s.GetComponent<ShipInfo>();

        // Called after ShipObject and ShipInfo are set, so an override can use both.
        SetShipLayer(s);
    }

    protected virtual void GetGunValues(SlotType slot, out float damage, out float fireRate, out float range)
    {
        damage = 1;
        fireRate = 1;
        range = 400;
    }

    protected virtual GameObject GetGunForSlot(SlotType slot, bool controllable)
    {
        return null;
    }

    protected virtual ProjectileType GetProjectileForSlot(SlotType slot)
    {
        return ProjectileType.None;
    }

    protected virtual void SetShipLayer(GameObject go) { }

    protected virtual Fireable AddFireableComponent()
    {
        return gameObject.AddComponent<Fireable>();
    }

    #region Save/Load ShipStats and Upgrades

    public virtual void Save()
    {
        Save(ShipID);
    }

    public virtual void Save(string Id, ShipStats shipStats = null)
    {
        if (shipStats == null)
        {
            shipStats = ShipStats;
        }
        // The key is the ID plus "_Stats"; for example, ID "T1" is stored under "T1_Stats".
        // Passing null stats saves the current ShipStats.
        SecurePlayerPrefs.SetString(Id + "_Stats", SerializeToString.XmlSerializeToString(shipStats));
        ShipStatsChanged();
    }

    public virtual void Load()
    {
        Load(ShipID);
    }

    public virtual void Load(string Id)
    {
        // The default value is an empty string when no key exists. If nothing deserializes to an
        // object, fresh stats are built below.
        ShipStats = SerializeToString.XmlDeserializeFromString<ShipStats>(SecurePlayerPrefs.GetString(Id + "_Stats", string.Empty));
        if (ShipStats == null)
        {
            ShipStats = CreateDefaultShipsStats();
            // Relies on Data having been set beforehand, which SpawnShip does from the prefab
            // before calling Load.
            var plyrShip = (PlayerShipData)Data;
            if (plyrShip != null)
                ShipStats.Unlocked = !plyrShip.Locked;
        }
    }

    #endregion

    public virtual void ShipStatsChanged()
    {
        if (OnShipStatsChanged != null)
        {
            OnShipStatsChanged();
        }
    }

    /// <summary>
    /// Adds one upgrade entry per UpgradeSlotType name and casts each index to the enum, so the
    /// enum values must run 0, 1, 2 in declaration order. For example, three names give slots 0, 1
    /// and 2.
    /// </summary>
    public static ShipStats CreateDefaultShipsStats(bool fullyUpgraded = false)
    {
        var shipStats = new ShipStats();

        string[] UpgradeTypes = Enum.GetNames(typeof(UpgradeSlotType));

        for (int i = 0; i < UpgradeTypes.Length; i++)
        {
            var u = new UpgradeSlotInfo();
            u.SlotType = (UpgradeSlotType)i;
            if (fullyUpgraded)
                u.Level = Account.MaxUpgradeLevel;
            shipStats.Upgrades.Add(u);
        }

        return shipStats;
    }

    #region Customization Methods

    public virtual void SetSkin(string Id)
    {
        VariableMaterials[] materials = SpawnParent.GetComponentsInChildren<VariableMaterials>();
        foreach (VariableMaterials item in materials)
        {
            item.SetSkin(Data as PlayerShipData, Id);
        }
    }

    public virtual void SetFlag(string Id)
    {
        Flag[] flags = SpawnParent.GetComponentsInChildren<Flag>();
        foreach (Flag item in flags)
        {
            item.SetFlag(Id);
        }
    }

    /// <summary>
    /// Caches the first FlagSpawner found among the children; with none found, nothing is spawned.
    /// </summary>
    protected virtual void SpawnFlag()
    {
        flagSpawner = GetComponentInChildren<FlagSpawner>();

        if (flagSpawner != null)
        {
            flagSpawner.SpawnFlag();
        }
    }

    /// <summary>
    /// If ID matches the current ID, it will do nothing, if empty, the special guns are removed
    /// </summary>
    public virtual void SetSpecialGun(string ID)
    {
        // Returning here keeps existing special guns when the same ID is set again.
        if (specialGunId == ID)
            return;
        specialGunId = ID;

        foreach (var sg in SpecialGuns)
        {
            if (sg != null)
                Destroy(sg.gameObject);
        }
        // Old special guns are removed before the empty check, so an empty ID clears them all.
        SpecialGuns.Clear();

        if (string.IsNullOrEmpty(ID))
            return;

        // An unknown ID still leaves specialGunId updated and the list empty, while SpecialGunType
        // keeps its old value.
        var spGun = Database.Instance.SpecialGuns.Find(a => a.ID == ID);
        if (spGun != null)
        {
            SpecialGunType = spGun.TurretType;
            var prefab = spGun.Prefab.Value;
            var projType = spGun.ProjectileType;

            // One copy is spawned per spawn point of every gun in every Fireable. For example, 2
            // Fireables with 2 guns each and 1 point per gun give 4 special guns.
            foreach (var fireable in Fireables)
            {
                foreach (var gun in fireable.Guns)
                {
                    var trueGun = gun.GetComponent<Gun>();
                    if (trueGun == null)
                        continue;
                    foreach (var spawnpoint in trueGun.SpecialGunSpawnPoint)
                    {
                        var spGunObj = Instantiate(prefab, spawnpoint);
                        spGunObj.transform.localPosition = Vector3.zero;
                        spGunObj.transform.localRotation = Quaternion.identity;
                        SpecialGuns.Add(spGunObj);
                        var turretController = spGunObj.GetComponent<TurretController>();
                        turretController.ProjectileType = projType;
                        turretController.SpecialGun = spGun;
                        turretController.TurretType = spGun.TurretType;
                        var projectileData = Database.Instance.GetProjectile(projType).ProjectileData;
                        turretController.FireClips = projectileData.FireSounds;


                        float damage = spGun.CalculateDamage();
                        float fireRate = spGun.CalculateFireRate();
                        // Special guns are always given a range of 0 here, unlike slot guns, which
                        // get the range from GetGunValues.
                        float range = 0;
                        turretController.SetGunValues(damage, fireRate, range, IsPlayerController);
                    }
                }
            }
        }
    }

    #endregion

}
