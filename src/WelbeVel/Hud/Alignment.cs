namespace WelbeVel.Hud
{
    /// <summary>
    /// The side of the screen an objective marker points to.
    /// </summary>
    public enum Alignment
    {
        None,
        Left,
        Right,
        Top,
        Bottem
    }
}
