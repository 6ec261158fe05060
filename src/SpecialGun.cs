using System;

/// <summary>
/// A special weapon of the customisation shop. Database names entries 0 to 5 and scales Price.
/// </summary>
[Serializable]
public class SpecialGun {
    public string ID;
    public int Price;
    public CurrencyType CurrencyType;
    public string Name;
    public string Description;
}
