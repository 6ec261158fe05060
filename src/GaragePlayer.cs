/*
 * Shows the player's ship in the garage as a CharacterShip whose guns have locked rotation and
 * disabled behavior trees and whose flag has physics off, so the model sits still for display.
 * InitializeShip scales the ship's price data once per data object. Selecting an upgrade swaps
 * hull or barrel materials for ones built from selectedShader, reusing the hull's main texture
 * captured in SpawnShip, and Update pulses their _blend value. SpawnShip must run before any
 * material property is read, since the hull and track materials come from it.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using WelbeVel;

public class GaragePlayer : CharacterShip
{

    /// <summary>
    /// The materials built from these shaders copy the main texture of the hull material.
    /// </summary>
    public Shader selectedShader;
    public Shader LockedShader;

    protected List<GameObject> _SelectedGuns = new List<GameObject>();
    protected List<GameObject> _DisabledGuns = new List<GameObject>();
    private bool fetchGunMaterial = true;
    /// <summary>
    /// Static, so one highlight material is shared by every GaragePlayer; its texture is re-copied
    /// on each read.
    /// </summary>
    protected static Material _seletedGunMaterial;
    protected Material _seletedShipMaterial;
    protected Material _defaultShipMaterial;
    protected Material[] _seletedTracksMaterial;
    protected Material[] _defaultTrackMaterial;
    protected Material[] _LockedShaderMaterial;
    protected ShipInfo shipInfo;
    /// <summary>
    /// Seconds since the last CreateNewSet; drives the pulse in Update.
    /// </summary>
    protected float timer;

    public override bool IsPlayerController
    {
        get { return true; }
    }

    public PlayerShipData PlayerShipData { get; protected set; }

    /// <summary>
    /// The data is cast to PlayerShipData after base setup; prices are then scaled, the flag
    /// spawned and the special gun set, whose override disables the guns' behavior trees.
    /// </summary>
    protected override void InitializeShip(ShipObject obj)
    {
        ShipDataObject baseShipData = obj.ShipData;

        base.InitializeShip(obj);
        PlayerShipData = (PlayerShipData)baseShipData;

        Start1();

        if (PlayerShipData == null)
        {
            Debug.LogError("Player " + this.ShipID + " ship does not have PlayerShipData:");
        }
        SpawnFlag();
        SetSpecialGun(ShipStats.SpecialGunId);
       
    }

    private void Start1(){
        // Multiplies the ship data in place, once per data object: the garage is built again each
        // time the menu scene loads, on the same shared data.
        if (PlayerShipData.PricesScaled) return;
        PlayerShipData.PricesScaled = true;
        // For example a hard price of 5 becomes 60 and a soft price of 30 becomes 300.
        PlayerShipData.HardCurrency *= 12;
        PlayerShipData.SoftCurrency *= 10;

        // Every upgrade step cost and every skin cost is multiplied by 10.
        for (int i = 0; i < PlayerShipData.UpgradeItems.Length; i++)
        {
            for (int x = 0; x < PlayerShipData.UpgradeItems[i].UpgradeCurrencys.Length; x++)
            {
                PlayerShipData.UpgradeItems[i].UpgradeCurrencys[x].Currency *= 10;
            }
        }


        for (int i = 0; i < PlayerShipData.Skins.Length; i++)
        {
            PlayerShipData.Skins[i].Cost *= 10;
        }
    }

    protected override void SpawnFlag()
    {
        base.SpawnFlag();

        // The spawned flag's physics is turned off so it hangs still in the garage.
        if (flagSpawner != null)
            flagSpawner.DisableFlagPhysics();
    }

    protected Material SeletedGunMaterial
    {
        get
        {
            // Built once on first read; later reads only refresh its texture from the current hull
            // material.
            if (_seletedGunMaterial == null)
            {
                _seletedGunMaterial = new Material(selectedShader);                
            }
            _seletedGunMaterial.SetTexture("_MainTex", defaultShipMaterial.GetTexture("_MainTex"));
            return _seletedGunMaterial;
        }

    }

    protected Material ShipSeletedMaterial
    {
        get
        {
            if (_seletedShipMaterial == null)
            {
                _seletedShipMaterial = new Material(selectedShader);                
            }
            _seletedShipMaterial.SetTexture("_MainTex", defaultShipMaterial.GetTexture("_MainTex"));
            return _seletedShipMaterial;
        }

    }

    protected Material[] TracksSelectedMaterial
    {
        get
        {
            // One highlight material per track material slot, sized from the first track's
            // materials captured in SpawnShip; later reads re-copy each texture.
            if (_seletedTracksMaterial == null)
            {
                _seletedTracksMaterial = new Material[_defaultTrackMaterial.Length];
                for (int i = 0; i < _seletedTracksMaterial.Length; i++)
                {
                    _seletedTracksMaterial[i] = new Material(selectedShader);
                    _seletedTracksMaterial[i].SetTexture("_MainTex", _defaultTrackMaterial[i].GetTexture("_MainTex"));
                }
            }
            else
            {
                for (int i = 0; i < _seletedTracksMaterial.Length; i++)
                {
                    _seletedTracksMaterial[i].SetTexture("_MainTex", _defaultTrackMaterial[i].GetTexture("_MainTex"));
                }
            }
            return _seletedTracksMaterial;
        }

    }

    protected Material[] LockedShaderMaterial
    {
        get
        {
            // A single material made once; its texture comes from the hull at first read and is
            // not refreshed.
            if (_LockedShaderMaterial == null)
            {
                _LockedShaderMaterial = new Material[1];
                for (int i = 0; i < _LockedShaderMaterial.Length; i++)
                {
                    _LockedShaderMaterial[i] = new Material(LockedShader);
                    _LockedShaderMaterial[i].SetTexture("_MainTex", defaultShipMaterial.GetTexture("_MainTex"));
                }
            }
            return _LockedShaderMaterial;
        }

    }

    protected Material defaultShipMaterial
    {
        get
        {
            return _defaultShipMaterial;
        }
    }

    public override void SpawnShip(string ID)
    {
        fetchGunMaterial = true;
        base.SpawnShip(ID);

        // The hull material is read from shipInfo without a check, so the spawned ship needs one;
        // tracks are optional and only the first track's materials are kept.
        shipInfo = GetComponentInChildren<ShipInfo>();


        if (shipInfo != null && shipInfo.Tracks.Length > 0)
            _defaultTrackMaterial = shipInfo.Tracks[0].sharedMaterials;


        _defaultShipMaterial = shipInfo.MeshRenderer.sharedMaterial;  


        // Rotation is locked on every gun so the display model keeps its pose.
        foreach (var f in Fireables)
        {
            foreach (var g in f.Guns)
            {
                g.LockRotation = true;
            }
        }
    }

    protected virtual GameObject GetGunForSlot(SlotType slot, bool controllable, int level)
    {
        GameObject prefab = null;
        
        GunSlot gunSlot = ShipObject.GunSlots.Find(x => x.SlotType == slot);

        int gunListIndex = Mathf.RoundToInt((level / 5.0f) * gunSlot.UpgradeGunNames.Count - 1f);

        gunListIndex = Mathf.Clamp(gunListIndex, 0, gunSlot.UpgradeGunNames.Count-1);

        // The prefab is looked up in the database by the ship data's name.
        prefab = Database.Instance.GetGun(ShipObject.ShipData.name).Prefab;


        return prefab;
    }


    /// <summary>
    /// The controllable set uses the primary gun upgrade's level, the other set the secondary's.
    /// </summary>
    protected override GameObject GetGunForSlot(SlotType slot, bool controllable)
    {
        UpgradeSlotType upgradeSlot = controllable ? UpgradeSlotType.PrimairyGun : UpgradeSlotType.SecondaryGun;
        UpgradeSlotInfo upgradeSlotInfo = ShipStats.Upgrades.Find(x => x.SlotType == upgradeSlot);

        return GetGunForSlot(slot, controllable, upgradeSlotInfo.Level);
    }

    /// <summary>
    /// Replaces each gun with a fresh instance under the same parent at the same position and
    /// rotation, written back at the same list index so count and order stay unchanged; the old
    /// object is destroyed.
    /// </summary>
    protected void CreateNewGunSet(Fireable fireables, UpgradeSlotType slot, int level, bool selected)
    {
        for (int i = 0; i < fireables.Guns.Count; i++)
        {
            Gun gun = fireables.Guns[i];

            GameObject newGunObj = Instantiate(GetGunForSlot(fireables.SlotType, fireables.Controllable, level));
            Gun newGun = newGunObj.GetComponent<Gun>();

            newGunObj.transform.parent = fireables.transform;
            newGunObj.transform.position = gun.transform.position;
            newGunObj.transform.rotation = gun.transform.rotation;
            Destroy(gun.gameObject);

            fireables.Guns[i] = newGun;
            fireables.Guns[i].LockRotation = true;
        }
    }

    /// <summary>
    /// Every material slot of every child renderer gets the same material, keeping the slot count.
    /// </summary>
    protected void SetGunShader(Gun gun, Material mat)
    {
        MeshRenderer[] gunMeshes = gun.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer child in gunMeshes)
        {            
            Material[] _mats = new Material[child.sharedMaterials.Length];
            for (int i = 0; i < _mats.Length; i++)
            {
                _mats[i] = mat;
            }
            child.sharedMaterials = _mats;
        }
    }

    /// <summary>
    /// Primary gun highlights the barrels, Armor the hull, and Speed also the hull through
    /// SetTracksShader; selected false restores the hull material. Other slots leave materials as
    /// they are. The timer reset restarts the pulse at its peak: cos(0)=1 gives _blend
    /// (1+1)/2*0.5=0.5.
    /// </summary>
    public void CreateNewSet(UpgradeSlotType slot, int level, bool selected)
    {
        switch (slot)
        {
            case UpgradeSlotType.PrimairyGun:
                SetGunShader(selected?SeletedGunMaterial:defaultShipMaterial);
                break;
            case UpgradeSlotType.SecondaryGun:
                break;
            case UpgradeSlotType.Armor:
                SetShipShader(selected ? ShipSeletedMaterial : defaultShipMaterial);
                break;
            case UpgradeSlotType.Speed:
                SetTracksShader(selected ? ShipSeletedMaterial : defaultShipMaterial);
                break;
            case UpgradeSlotType.Special:
                break;
            case UpgradeSlotType.Gunner:
                break;
            case UpgradeSlotType.SpecialGun:
                break;
            default:
                break;
        }

        timer = 0.0f;
    }

    public void ResetAllMaterials()
    {
        
    }

    protected void SetShipShader(Material mat)
    {        
        // Only the hull renderer, whose material the given one is made from; the guns and tracks
        // keep their own materials.
        shipInfo.MeshRenderer.sharedMaterial = mat;
    }

    protected void SetGunShader(Material mat)
    {
        
        // A null material leaves every gun unchanged; guns without barrels and null barrel entries
        // are skipped.
        if (mat != null)
        {
            foreach (Fireable Fire in Fireables)
            {
                foreach (Gun gun in Fire.Guns)
                {
                    if (gun.Barrels != null)
                    {
                        foreach (var barrel in gun.Barrels)
                        {
                            if (barrel == null)
                                continue;

                            MeshRenderer barrelmesh = barrel.GetComponent<MeshRenderer>();
                            if (barrelmesh != null)
                            {
                                barrelmesh.sharedMaterial = mat;
                            }
                            // Child renderers under the barrel get the same material as well.
                            MeshRenderer[] subgunmeshes = barrel.GetComponentsInChildren<MeshRenderer>();
                            if (subgunmeshes != null)
                            {
                                foreach (MeshRenderer meshRenderer in subgunmeshes)
                                {
                                    meshRenderer.sharedMaterial = mat;
                                }
                            }
                        }
                    }

                }
            }
        }
    }

    protected void SetTracksShader(Material mat)
    {

        // Assigns to the hull renderer only when the material differs from the current one.
        if (shipInfo.MeshRenderer.sharedMaterial != mat)
        {
            shipInfo.MeshRenderer.sharedMaterial = mat;
        }
    }

    public override void ShipStatsChanged()
    {
        
        base.ShipStatsChanged();
    }

    public override void SetSpecialGun(string ID)
    {
        base.SetSpecialGun(ID);
        
        // After the base sets the special gun, every gun's behavior tree is disabled so none runs
        // in the garage.
        for (int iFire = 0; iFire < Fireables.Count; iFire++)
        {
            Fireable Fire = Fireables[iFire];
            for (int iGun = 0; iGun < Fire.Guns.Count; iGun++)
            {
                Gun gun = Fire.Guns[iGun];

                BehaviorTree _tree = gun.GetComponentInChildren<BehaviorTree>();
                if (_tree != null)
                {
                    _tree.enabled = false;
                }                
            }
        }
    }

	protected override void Update () {
        base.Update();
        // _blend follows (cos(2t)+1)/2*0.5, ranging from 0 to 0.5 with a period of about 3.14
        // seconds; at t=π/2 it is 0. Only materials already built are animated, and the locked
        // material never is.
        timer += Time.deltaTime;
        if (_seletedGunMaterial != null)
            _seletedGunMaterial.SetFloat("_blend", ((Mathf.Cos(timer * 2) + 1) / 2.0f) * 0.5f);
        if (_seletedShipMaterial != null)
            _seletedShipMaterial.SetFloat("_blend", ((Mathf.Cos(timer * 2) + 1) / 2.0f) * 0.5f);

        if (_seletedTracksMaterial != null)
            foreach (Material mat in _seletedTracksMaterial)
            {
                mat.SetFloat("_blend", ((Mathf.Cos(timer * 2) + 1) / 2.0f) * 0.5f);                
            }
	}
}
