namespace WelbeVel.IAP.Products
{
    /// <summary>
    /// What products and special offers share: an id and their set-up.
    /// </summary>
    public interface IProduct
    {
        string ID { get; set; }
        void Initialize();
    }
}
