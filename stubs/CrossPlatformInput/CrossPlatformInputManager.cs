// Stand-in for Unity Standard Assets' CrossPlatformInput: the VirtualAxis type that the game's
// CustomJoystick declares fields of (nothing of it is called).

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public class VirtualAxis
        {
        }
    }
}
