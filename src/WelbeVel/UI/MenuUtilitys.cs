using UnityEngine;

namespace WelbeVel.UI
{
    public static class MenuUtilitys
    {
        /// <summary>
        /// Tells each IMenuState component of the panel that it is opening or closing.
        /// </summary>
        public static void InterfaceFunctionCall(Component menu, MenuState state)
        {
            foreach (IMenuState item in menu.GetComponents<IMenuState>())
            {
                item.OnMenuState(state);
            }
        }
    }
}
