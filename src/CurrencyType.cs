/// <summary>
/// Hard currency (gold) must stay 0: Account.PurchaseItem tests the number.
/// </summary>
public enum CurrencyType
{
    HardCurrency = 0,
    SoftCurrency = 1
}
