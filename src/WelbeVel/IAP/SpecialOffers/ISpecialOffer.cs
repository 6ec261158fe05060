namespace WelbeVel.IAP.SpecialOffers
{
    /// <summary>
    /// A product sold as a special offer: the discount its offer button shows.
    /// </summary>
    public interface ISpecialOffer
    {
        string Discount { get; }
    }
}
