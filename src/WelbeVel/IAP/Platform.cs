namespace WelbeVel.IAP
{
    /// <summary>
    /// The store a platform id belongs to.
    /// </summary>
    public enum Platform
    {
        GooglePlay,
        AppleAppStore
    }
}
