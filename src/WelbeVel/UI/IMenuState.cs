namespace WelbeVel.UI
{
    /// <summary>
    /// A component of a menu panel that wants to hear when its panel opens or closes.
    /// </summary>
    public interface IMenuState
    {
        void OnMenuState(MenuState state);
    }
}
