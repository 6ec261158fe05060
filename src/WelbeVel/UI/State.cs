namespace WelbeVel.UI
{
    /// <summary>
    /// The look of a ButtonStateGroup: playable, the chosen one, or locked.
    /// </summary>
    public enum State
    {
        Active,
        Selected,
        InActive
    }
}
