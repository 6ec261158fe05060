/*
 * Tells IMenuState components whether their panel is opening or closing.
 */
namespace WelbeVel.UI
{
    public enum MenuState
    {
        Opening,
        Closing
    }
}
