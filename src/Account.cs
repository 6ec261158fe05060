/*
 * Holds the player's persistent account state and mirrors it to PlayerPrefs and SecurePlayerPrefs.
 * That state covers both currencies, the selected ship, faction, commander and flag, unlocked
 * commanders, special-power stock and control settings. Awake runs Load once, so the fields and
 * every SpecialPowerAmounts key are filled before any event handler indexes them. Several setters
 * write their own key and raise OnChanged, while Save rewrites everything together. While enabled,
 * it answers EventManager requests for control setups and special amounts, and adjusts currency or
 * stock on pickups and special-use clicks.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using WelbeVel;
using SimpleJSON;
using System.Collections.Generic;
using System;
using WelbeVel.UI;



/// <summary>
/// Reached through Account.Instance, which PurchaseItem also uses to read balances.
/// </summary>
public class Account : Singleton<Account> {
    [MenuName,Header("Menus")]
    public string ShopMenu;

    /// <summary>
    /// Set by Load; the control-setting getters call Load while it is still false, so reading them
    /// before Awake returns stored values rather than inspector ones.
    /// </summary>
    protected bool _loaded;
    /// <summary>
    /// Inspector values for the currencies are replaced in Awake by the stored amounts, which
    /// default to 0.
    /// </summary>
    [SerializeField]
	protected int _hardCurrency;
    [SerializeField]
    protected int _softCurrency;
    public const int MaxUpgradeLevel = 5;
    /// <summary>
    /// Raised by AccountChanged with no arguments; listeners read back whichever property they
    /// need.
    /// </summary>
    public Action OnChanged;

    protected int _currentShipIndex;
    protected int _currentFactionIndex;
    protected int _currentCommandorIndex;
    protected string _currentFlag;

    [SerializeField]
    protected ControlType _rotateControls = ControlType.Touch;
	[SerializeField]
	protected bool _autoaim = true;

	[SerializeField]
	protected float _rotateSensitivity = 0.5f;

	[SerializeField]
	protected ThrottleType _movementControls= ThrottleType.Joystick;

    /// <summary>
    /// Indices of unlocked commanders, kept free of duplicates by UnlockCommandor and stored as an
    /// XML string.
    /// </summary>
    protected List<int> _unlockedCommandors = new List<int>();
    
    /// <summary>
    /// Stock per special type; Load adds an entry for every enum value, which the handlers below
    /// rely on, since indexing a missing key would throw.
    /// </summary>
    public Dictionary<SpecialType, int> SpecialPowerAmounts = new Dictionary<SpecialType, int>();


    /// <summary>
    /// Each assignment is persisted at once and raises OnChanged, so += from a pickup is stored
    /// without calling Save.
    /// </summary>
    public int HardCurrency
    {
        get { return _hardCurrency; }
        set { 
            _hardCurrency = value;
            SecurePlayerPrefs.SetInt("HardCurrency", _hardCurrency);
            AccountChanged();
        }
    }

    public int SoftCurrency
    {        
        get { return _softCurrency; }
        set
        { 
            _softCurrency = value;
            SecurePlayerPrefs.SetInt("SoftCurrency", _softCurrency);
            AccountChanged();
        }
    }

    //Property for ad, 1 is true, 0 is false
    public bool CanShowAd
    {
        // Read from prefs on every access rather than cached; a missing key counts as allowed.
        get { return SecurePlayerPrefs.GetInt("CanShowAd", 1) == 1; }
        set { SecurePlayerPrefs.SetInt("CanShowAd", value ? 1 : 0 ); }
    }

    /// <summary>
    /// When true, Save returns without writing anything; Awake resets it to false.
    /// </summary>
    public bool IgnoreSave
    {
        get;
        set;
    }

    /// <summary>
    /// The getter loads on first use; the setter stores the enum as its integer in plain
    /// PlayerPrefs and raises OnChanged.
    /// </summary>
    public ControlType RotateControls { 
        get{
            if (!_loaded) Load();
            return _rotateControls;
        }
        set{
            PlayerPrefs.SetInt("RotateControls", (int)value);
            _rotateControls = value;
            AccountChanged();
        }
    }

	public bool AutoAim { 
		get{
            if (!_loaded) Load();
			return _autoaim;
		}
		set{
			PlayerPrefs.SetInt("AutoAim", value ? 1 : 0);
			_autoaim = value;
			AccountChanged();
		}

	}

	public float RotateSensitivity { 
		get { 
            if (!_loaded) Load();
			return _rotateSensitivity;		
		}
		set{
			_rotateSensitivity = value;
			Debug.Log("Sensitivity saved: " + _rotateSensitivity );
			PlayerPrefs.SetFloat ("RotateSensitivity", _rotateSensitivity);
			AccountChanged();
		}
	}

	public ThrottleType MovementControls { 
		get {
            if (!_loaded) Load();
			return _movementControls;
		}
		set{
			PlayerPrefs.SetInt("MovementControls", (int)value);
			_movementControls = value;
			AccountChanged();
		}

	}

    /// <summary>
    /// Only notifies listeners; the index reaches storage through SaveShipIndex or Save.
    /// </summary>
    public int CurrentShipIndex { 
        get { return _currentShipIndex; }
        set {
            _currentShipIndex = value;
            AccountChanged();
        }
    }

    /// <summary>
    /// Stored in plain PlayerPrefs and raises no OnChanged; Save does not write this key.
    /// </summary>
    public int CurrentFactionIndex { 
        get { return _currentFactionIndex; }
        set
        {
            _currentFactionIndex = value;
            PlayerPrefs.SetInt("CurrentFactionIndex", _currentFactionIndex);
        }
    }
    
    public int CurrentCommandorIndex { 
        get { return _currentCommandorIndex; }
        set { 
            // Assigning the current value does nothing, so there is no write and no event.
            if(_currentCommandorIndex != value)
            {
                _currentCommandorIndex = value;
                //Save commando index, but not the commandos themselves. 
                SecurePlayerPrefs.SetInt("CurrentCommandorIndex", _currentCommandorIndex);
                AccountChanged();
            }
        }
    }

    /// <summary>
    /// Kept in memory only; it reaches storage through Save, and Load defaults it to "Default".
    /// </summary>
    public string CurrentFlag
    {
        get { return _currentFlag; }
        set
        {
            if (_currentFlag != value)
            {
                _currentFlag = value;
            }
        }
    }

    
    /// <summary>
    /// Load runs after base.Awake so SpecialPowerAmounts holds every key before any handler indexes
    /// it.
    /// </summary>
    protected override void Awake() {
		base.Awake();
        IgnoreSave = false;
        Load();
	}

    /// <summary>
    /// Each subscription is removed one for one in OnDisable, so a disabled account answers no
    /// requests and ignores pickups.
    /// </summary>
    private void OnEnable()
    {
        EventManager.OnMovementControlSetup += EventManager_OnRequestMovementControls;
        EventManager.OnMovementSetupChanged += EventManager_OnMovementControlsChanged;
        EventManager.OnRequestRotateControlSetup += EventManager_OnRequestRotateControlSetup;
        EventManager.OnRotateControlSetupChanged += EventManager_OnRotateControlSetupChanged;
        EventManager.OnPickup += EventManager_OnPickup;
        EventManager.OnSpecialClick += EventManager_OnSpecialClicked;
        EventManager.OnRequestSpecialAmount += EventManager_OnRequestSpecialAmount;

    }


    private void OnDisable()
    {
        EventManager.OnMovementControlSetup -= EventManager_OnRequestMovementControls;
        EventManager.OnMovementSetupChanged -= EventManager_OnMovementControlsChanged;
        EventManager.OnRequestRotateControlSetup -= EventManager_OnRequestRotateControlSetup;
        EventManager.OnRotateControlSetupChanged -= EventManager_OnRotateControlSetupChanged;
        EventManager.OnPickup -= EventManager_OnPickup;
        EventManager.OnSpecialClick -= EventManager_OnSpecialClicked;
        EventManager.OnRequestSpecialAmount -= EventManager_OnRequestSpecialAmount;
    }

    

    /// <summary>
    /// Currency type 0 selects hard currency and any other value soft. If the balance would go
    /// negative, a message box is shown and nothing is charged: gold 50 with price 80 returns
    /// false, while price 50 is allowed and leaves 0. A successful charge goes through the
    /// property, so it is persisted and OnChanged fires.
    /// </summary>
    public virtual bool PurchaseItem(int value, CurrencyType currencyType)
    {
        int money = ((int)currencyType == 0) ? Account.Instance.HardCurrency : Account.Instance.SoftCurrency;

        if (money - value < 0)
        {
            if ((int)currencyType == 0)
            {
                string bodymsg = "没有足够的黄金.";
                string title = "购买失败";

                MenuManager.Instance.MessageBox(bodymsg, title, MessageType.Okay);
            }
            else
            {
                string bodymsg = "没有足够的钱.";
                string title = "购买失败";

                MenuManager.Instance.MessageBox(bodymsg, title, MessageType.Okay);
            }
            return false;
        }
        else
        {
            if ((int)currencyType == 0)
            {
                HardCurrency = Mathf.Max(Account.Instance.HardCurrency - value, 0);
            }
            else
            {
                SoftCurrency = Mathf.Max(Account.Instance.SoftCurrency - value, 0);
            }
        }

        return true;
    }


    /// <summary>
    /// A duplicate index is not added again, but OnChanged and a full Save still run.
    /// </summary>
    public void UnlockCommandor(int index)
    {
        if (!_unlockedCommandors.Contains(index))
            _unlockedCommandors.Add(index);
        AccountChanged();
        Save();
    }

    public bool ContainsCommandor(int index)
    {
        return _unlockedCommandors.Contains(index);
    }

    /// <summary>
    /// The amount is truncated toward zero, so 2.9 gold adds 2; other pickup types are ignored.
    /// </summary>
    private void EventManager_OnPickup(PickupType pickup, float amount)
    {
        switch (pickup)
        {
            case PickupType.Gold:
                HardCurrency += (int)amount;
                break;
            case PickupType.Cash:
                SoftCurrency += (int)amount;
                break;
        }
    }

    /// <summary>
    /// Reports every special type in enum order, treating values as 0 to Length-1 so each cast
    /// index matches a key Load filled.
    /// </summary>
    private void EventManager_OnRequestSpecialAmount(Action<SpecialType, int> item)
    {
        for (int i = 0; i < Enum.GetValues(typeof(SpecialType)).Length; i++)
        {
            item((SpecialType)i, SpecialPowerAmounts[(SpecialType)i]);
        }
    }

    /// <summary>
    /// The Flamethrower on the tank with ID UK_Crocodile is reported as used without touching
    /// stock. Otherwise stock is lowered and floored at 0: stock 1 and amount 3 leave 0 while
    /// SpecialUsed still receives 3. A zero amount or empty stock does nothing.
    /// </summary>
    private void EventManager_OnSpecialClicked(SpecialType item, int amount)
    {
        if (item == SpecialType.Flamethrower && WelbeVel.Singleton<Database>.Instance.Tanks[CurrentShipIndex].ID == "UK_Crocodile")
        {
            EventManager.SpecialUsed(item, amount);
        }
        else if (amount > 0 && SpecialPowerAmounts[item] > 0)
        {

            SpecialPowerAmounts[item] = Math.Max(SpecialPowerAmounts[item] - amount, 0);
            EventManager.SpecialUsed(item, amount);
            AccountChanged();
        }
    }

    private void EventManager_OnRequestMovementControls(Action<int> cb)
    {
        cb((int)_movementControls);
    }

    /// <summary>
    /// Writes the field directly, so no OnChanged fires; Save then persists it with everything
    /// else.
    /// </summary>
    private void EventManager_OnMovementControlsChanged(int item)
    {
        _movementControls = (ThrottleType)item;
        Save();
    }

    private void EventManager_OnRequestRotateControlSetup(Action<int> cb)
    {
        cb((int)RotateControls);
    }

    /// <summary>
    /// Goes through the property, so the key is written and OnChanged fires before the full Save.
    /// </summary>
    private void EventManager_OnRotateControlSetupChanged(int item)
    {
        RotateControls = (ControlType)item;
        Save();
    }


    /// <summary>
    /// Writes only the special stock, each under its enum name, without the ZPlayerPrefs.Save call
    /// that Save ends with.
    /// </summary>
    public void SaveSpecials()
    {
        for (int i = 0; i < Enum.GetValues(typeof(SpecialType)).Length; i++)
        {
            SecurePlayerPrefs.SetInt(((SpecialType)i).ToString(), SpecialPowerAmounts[(SpecialType)i]);
        }
    }

	/// <summary>
	/// Rewrites every stored value; the control getters used here trigger Load first if it has not
	/// run yet.
	/// </summary>
	public void Save(){
        if (IgnoreSave) return; 

        PlayerPrefs.SetInt("RotateControls", (int)RotateControls);
        PlayerPrefs.SetInt("AutoAim", _autoaim ? 1 : 0);
        PlayerPrefs.SetFloat("RotateSensitivity", RotateSensitivity);
        PlayerPrefs.SetInt("MovementControls", (int)MovementControls);


        SecurePlayerPrefs.SetInt("HardCurrency", _hardCurrency);
        SecurePlayerPrefs.SetInt("SoftCurrency", _softCurrency);
        SecurePlayerPrefs.SetInt("CurrentShipIndex", CurrentShipIndex);
        SecurePlayerPrefs.SetInt("CurrentCommandorIndex", _currentCommandorIndex);
        // The list is stored as XML text, the form Load parses back.
        SecurePlayerPrefs.SetString("UnlockedCommandors", WelbeVel.Serialize.SerializeToString.XmlSerializeToString(_unlockedCommandors));
        SecurePlayerPrefs.SetString("CurrentFlag", _currentFlag);
        
        for (int i = 0; i < Enum.GetValues(typeof(SpecialType)).Length; i++)
        {
            SecurePlayerPrefs.SetInt(((SpecialType)i).ToString(), SpecialPowerAmounts[(SpecialType)i]);
        }

        ZPlayerPrefs.Save();
	}

	public void Load(){
        // Set first so that getters reached during the setters below, for example from an
        // OnChanged listener, do not start Load again.
        _loaded = true;
        // These go through the setters, so each value is written back to prefs and OnChanged fires
        // once per setting.
        RotateControls = (ControlType)PlayerPrefs.GetInt("RotateControls", 1);
        AutoAim = PlayerPrefs.GetInt("AutoAim", 1) == 1 ;
		// A missing key gives the default sensitivity 0.5.
		RotateSensitivity = PlayerPrefs.GetFloat("RotateSensitivity", 0.5f);
		MovementControls = (ThrottleType)PlayerPrefs.GetInt("MovementControls", 1);


        _hardCurrency = SecurePlayerPrefs.GetInt("HardCurrency", 0);
        _softCurrency = SecurePlayerPrefs.GetInt("SoftCurrency", 0);
        _currentShipIndex = SecurePlayerPrefs.GetInt("CurrentShipIndex", 0);
        _currentCommandorIndex = SecurePlayerPrefs.GetInt("CurrentCommandorIndex", 0);
        // A missing key yields an empty string; a null parse result falls back to an empty list.
        _unlockedCommandors = WelbeVel.Serialize.SerializeToString.XmlDeserializeFromString<List<int>>(SecurePlayerPrefs.GetString("UnlockedCommandors", string.Empty)) ?? new List<int>();
        _currentFactionIndex = PlayerPrefs.GetInt("CurrentFactionIndex", 0);
        _currentFlag = SecurePlayerPrefs.GetString("CurrentFlag", "Default");

        // Fills every enum key, defaulting to 0, which the handlers indexing SpecialPowerAmounts
        // depend on.
        for (int i = 0; i < Enum.GetValues(typeof(SpecialType)).Length; i++)
        {
            SpecialPowerAmounts[(SpecialType)i] = SecurePlayerPrefs.GetInt(((SpecialType)i).ToString(), 0);
        }
        
		
	}

    /// <summary>
    /// Persists only the ship index, which its property setter does not store.
    /// </summary>
    public void SaveShipIndex()
    {
        SecurePlayerPrefs.SetInt("CurrentShipIndex", _currentShipIndex);
    }

    /// <summary>
    /// Notifies listeners after a change; does nothing when none are subscribed.
    /// </summary>
    public void AccountChanged()
    {
        if (OnChanged != null)
        {
            OnChanged();
        }
    }
}
