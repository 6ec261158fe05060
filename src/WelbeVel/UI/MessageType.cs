/*
 * Chooses whether MenuManager's message box also shows a cancel button.
 */
namespace WelbeVel.UI
{
    public enum MessageType
    {
        Okay,
        OkayCancel
    }
}
