using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;

namespace Example
{
    /// <summary>
    /// Small helpers that build scene objects the way the editor would have laid them out. A
    /// hierarchy is built under an inactive root and then activated, so fields are set before Awake.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// Roots made while a scene is built; World activates them once every builder has run.
        /// </summary>
        public static readonly System.Collections.Generic.List<GameObject> Pending = new System.Collections.Generic.List<GameObject>();

        public static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            Pending.Add(go);
            return go;
        }

        public static void ActivatePending()
        {
            GameObject[] roots = Pending.ToArray();
            Pending.Clear();
            foreach (GameObject go in roots) go.SetActive(true);
        }

        public static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static Text Label(GameObject parent, string name, string text = "")
        {
            Text label = Add<Text>(parent, name);
            label.text = text;
            return label;
        }

        public static Image Fill(GameObject parent, string name, float amount = 1f)
        {
            Image image = Add<Image>(parent, name);
            image.type = Image.Type.Filled;
            image.fillAmount = amount;
            return image;
        }

        public static Button Button(GameObject parent, string name, string label, UnityEngine.Events.UnityAction onClick = null)
        {
            Button button = Add<Button>(parent, name);
            Label(button.gameObject, "Text", label);
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// A button that opens the menu of that name.
        /// </summary>
        public static Button MenuButton(GameObject parent, string name, string label, string menu)
        {
            return Button(parent, name, label, () => MenuManager.Instance.OpenMenu(menu));
        }

        /// <summary>
        /// The back button of a menu: it closes the current menu.
        /// </summary>
        public static void Back(GameObject menu)
        {
            Button(menu, "Back", "返回", () => MenuManager.Instance.CloseCurrentMenu());
        }

        public static UIButton UIButton(GameObject parent, string name, string label = null)
        {
            UIButton button = Add<UIButton>(parent, name);
            if (label != null) button.Text = Label(button.gameObject, "Text", label);
            return button;
        }

        /// <summary>
        /// Sets a field the editor would have serialized, private ones included.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            Type type = target.GetType();
            while (type != null)
            {
                var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
                type = type.BaseType;
            }
            throw new ArgumentException("No field " + field + " on " + target.GetType().Name);
        }
    }
}
