using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The menu scene: the hub with its currency labels, and the menus of each area.
    /// </summary>
    public static class GuiScene
    {
        /// <summary>
        /// The menu canvas; the other builders of the GUI scene put their menus under it.
        /// </summary>
        public static GameObject Canvas;

        /// <summary>
        /// The hub under the canvas, where the areas put the buttons that open their menus.
        /// </summary>
        public static GameObject Hub;

        public static void Register()
        {
            World.AddBuilder("GUI", BuildHub);
        }

        private static void BuildHub(Scene scene)
        {
            Canvas = Build.Root("Canvas");
            Hub = Build.Obj("Hub", Canvas);
            Currency(Hub, "Gold", CurrencyType.HardCurrency);
            Currency(Hub, "Cash", CurrencyType.SoftCurrency);
        }

        private static void Currency(GameObject parent, string name, CurrencyType type)
        {
            GameObject go = Build.Obj(name, parent);
            CurrencyUI currency = go.AddComponent<CurrencyUI>();
            currency.Currency = type;
            currency.CurrencyText = go.AddComponent<Text>();
        }
    }
}
