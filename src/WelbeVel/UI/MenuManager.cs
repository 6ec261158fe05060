/*
 * Keeps a stack of opened menu panels, found by GameObject name across all loaded scenes, so
 * CloseCurrentMenu can hide the top one and show the one beneath again. OpenMenuInScene stores the
 * wanted menu and a callback in static fields, then loads the scene. OnSceneLoaded, hooked up in
 * Ini, clears the stack and opens that menu once a scene with the matching name arrives. The
 * message box holds its two callbacks until either button is pressed, then clears both before
 * calling the chosen one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace WelbeVel.UI
{
    /// <summary>
    /// Opens and closes the named menu panels of the loaded scenes (a menu is the GameObject of
    /// that name) and shows the modal message box.
    /// </summary>
    public class MenuManager : Singleton<MenuManager>
    {
        [Header("Message box")]
        public GameObject MessageBoxPanel;
        public Text MessageTitle;
        public Text MessageBody;
        public Button OkButton;
        public Button CancelButton;

        private Action onOk;
        private Action onCancel;
        /// <summary>
        /// The last entry is the current menu. An entry compares equal to null once its object is
        /// destroyed, for example when its scene unloads, so each use first drops those entries.
        /// </summary>
        private readonly List<GameObject> history = new List<GameObject>();
        /// <summary>
        /// These are static so OpenMenuInScene can be called without an instance; the request is
        /// then read by the instance that receives sceneLoaded.
        /// </summary>
        private static string menuToOpen;
        private static string menuScene;
        private static Action onMenuOpened;

        protected override void Ini()
        {
            MessageBoxPanel.SetActive(false);
            OkButton.onClick.AddListener(MessageOk);
            CancelButton.onClick.AddListener(MessageCancel);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        /// <summary>
        /// closeCurrent hides the menu open now; remember keeps the new one for CloseCurrentMenu.
        /// </summary>
        public void OpenMenu(string name, bool closeCurrent = true, bool remember = true)
        {
            // FindMenu gives null when no object has this name, and menu.SetActive then throws, so
            // the name must exist in a loaded scene.
            GameObject menu = FindMenu(name);
            history.RemoveAll(x => x == null);
            // Reopening the menu already on top skips the hide. For example, with [A, B, C],
            // opening B hides C and reorders the stack to [A, C, B].
            if (closeCurrent && history.Count > 0 && history[history.Count - 1] != menu)
            {
                history[history.Count - 1].SetActive(false);
            }
            menu.SetActive(true);
            if (remember)
            {
                // Removing before adding moves an existing entry to the top, so each menu is
                // listed at most once.
                history.Remove(menu);
                history.Add(menu);
            }
        }

        public void CloseMenu(string name)
        {
            GameObject menu = FindMenu(name);
            menu.SetActive(false);
            // This removes the menu from anywhere in the stack and, unlike CloseCurrentMenu, does
            // not show the menu below again.
            history.Remove(menu);
        }

        public void CloseCurrentMenu()
        {
            history.RemoveAll(x => x == null);
            if (history.Count == 0) return;
            GameObject menu = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);
            menu.SetActive(false);
            // The menu beneath was hidden when this one opened with closeCurrent, so it is shown
            // again.
            if (history.Count > 0) history[history.Count - 1].SetActive(true);
        }

        /// <summary>
        /// Loads the scene and opens the menu in it once it is loaded.
        /// </summary>
        public static void OpenMenuInScene(string menu, string scene, Action onOpened)
        {
            menuToOpen = menu;
            menuScene = scene;
            onMenuOpened = onOpened;
            SceneManager.LoadScene(scene);
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // This runs for every scene load, additive ones included, and empties the history
            // before checking for a pending request.
            history.Clear();
            if (menuToOpen == null || scene.name != menuScene) return;
            OpenMenu(menuToOpen);
            // menuToOpen is cleared so the request is handled only once. onMenuOpened stays set,
            // but it runs only when a new request sets menuToOpen again.
            menuToOpen = null;
            if (onMenuOpened != null) onMenuOpened();
        }

        public void MessageBox(string body, string title, MessageType type, Action onOk = null, Action onCancel = null)
        {
            this.onOk = onOk;
            this.onCancel = onCancel;
            MessageTitle.text = title;
            MessageBody.text = body;
            // Okay shows only the OK button; OkayCancel shows both buttons.
            CancelButton.gameObject.SetActive(type != MessageType.Okay);
            MessageBoxPanel.SetActive(true);
        }

        private void MessageOk()
        {
            MessageBoxPanel.SetActive(false);
            // The callbacks are copied and cleared before the chosen one runs. A callback can
            // therefore open a new message box without its new callbacks being wiped afterwards.
            Action callback = onOk;
            onOk = onCancel = null;
            if (callback != null) callback();
        }

        private void MessageCancel()
        {
            MessageBoxPanel.SetActive(false);
            Action callback = onCancel;
            onOk = onCancel = null;
            if (callback != null) callback();
        }

        private static GameObject FindMenu(string name)
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                {
                    // The true argument includes inactive objects, so closed menus are found. The
                    // first match in scene order and hierarchy order wins, so menu names need to
                    // be unique.
                    Transform found = Array.Find(root.GetComponentsInChildren<Transform>(true), x => x.name == name);
                    if (found != null) return found.gameObject;
                }
            }
            return null;
        }
    }
}
