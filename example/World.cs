/*
 * Sets the game up once. Start clears the builder registry and the pending list, lets every scene
 * area register its builders, and hooks BuildScene into Unity's sceneLoaded. It then creates the
 * objects that survive scene changes and loads the menu. Each loaded scene runs the builders
 * stored under its name and then Build.ActivatePending. Registration and the hook come before
 * EventManager.LoadMenu, so the menu's first load already finds its builders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.LoadingScreen;
using WelbeVel.UI;

namespace Example
{
    /// <summary>
    /// Unity's part of the game: the objects that last the whole game, the objects of each scene
    /// when it loads, and the first load of the menu.
    /// </summary>
    public static class World
    {
        /// <summary>
        /// Builders of each scene's objects, by scene name; each area of the game adds its own.
        /// </summary>
        public static readonly Dictionary<string, List<Action<Scene>>> SceneBuilders = new Dictionary<string, List<Action<Scene>>>();

        public static void Start()
        {
            // Clearing first keeps a repeated Start from stacking each builder twice, since
            // AddBuilder only appends.
            SceneBuilders.Clear();
            Build.Pending.Clear();
            GuiScene.Register();
            CommandersScene.Register();
            EssentialsScene.Register();
            ShopScene.Register();
            GemMineScene.Register();
            SocialScene.Register();
            GarageScene.Register();
            MissionsScene.Register();
            MissionScenes.Register();
            HudScene.Register();
            FinishScenes.Register();
            EndlessScenes.Register();
            DailyScene.Register();
            // Subscribed after every registration and before the first load.
            SceneManager.sceneLoaded += BuildScene;
            CreateLasting();
            EventManager.LoadMenu();
            Host.Run(1f);
        }

        public static void AddBuilder(string scene, Action<Scene> builder)
        {
            // The first builder for a scene creates its list. Builders then run in the order they
            // were added, duplicates included.
            if (!SceneBuilders.ContainsKey(scene)) SceneBuilders[scene] = new List<Action<Scene>>();
            SceneBuilders[scene].Add(builder);
        }

        private static void BuildScene(Scene scene, LoadSceneMode mode)
        {
            List<Action<Scene>> builders;
            // A scene with no builders returns before ActivatePending.
            if (!SceneBuilders.TryGetValue(scene.name, out builders)) return;
            foreach (Action<Scene> builder in builders) builder(scene);
            // Runs only after every builder of the scene has run.
            Build.ActivatePending();
        }

        private static void CreateLasting()
        {
            // Every lasting object goes through Keep: it is kept across loads, taken off the
            // pending list and activated at once.
            Lasting<Account>("Account");

            GameObject database = Build.Root("Database");
            Database data = database.AddComponent<Database>();
            // Overwrites the new component's fields from the Database text asset under Resources.
            // Fields absent from the JSON keep their defaults.
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Database").text, data);
            Keep(database);

            Lasting<LoadInScenes>("LoadInScenes");
            Lasting<LevelManager>("LevelManager");
            CreateMenuManager();
            CreateLoadingScreen();
            Lasting<WelbeVel.IAP.IAPManager>("IAPManager");
            Lasting<AdMobHandler>("AdMobHandler");
            Lasting<VideoAdHandler>("VideoAdHandler");
        }

        private static void Lasting<T>(string name) where T : Component
        {
            GameObject go = Build.Root(name);
            go.AddComponent<T>();
            Keep(go);
        }

        private static void Keep(GameObject go)
        {
            UnityEngine.Object.DontDestroyOnLoad(go);
            // Taken off the pending list so that ActivatePending does not handle it later; it is
            // activated here instead.
            Build.Pending.Remove(go);
            go.SetActive(true);
        }

        private static void CreateMenuManager()
        {
            GameObject root = Build.Root("MenuManager");
            MenuManager menus = root.AddComponent<MenuManager>();
            // The message box starts hidden.
            GameObject box = Build.Obj("MessageBox", root, false);
            menus.MessageBoxPanel = box;
            menus.MessageTitle = Build.Label(box, "Title");
            menus.MessageBody = Build.Label(box, "Body");
            menus.OkButton = Build.Button(box, "OK", "确定");
            menus.CancelButton = Build.Button(box, "Cancel", "取消");
            Keep(root);
        }

        private static void CreateLoadingScreen()
        {
            GameObject root = Build.Root("LoadingScreen");
            LoadingScreen screen = root.AddComponent<LoadingScreen>();
            root.AddComponent<ChiefMediationHandler>();
            GameObject overlay = Build.Obj("OverLay", root);
            screen.OverLay = overlay;
            screen.BlackOverLay = Build.Obj("BlackOverLay", overlay, false);
            RawImage background = Build.Add<RawImage>(overlay, "Background");
            LoadingScreenImage image = background.gameObject.AddComponent<LoadingScreenImage>();
            // Two background textures loaded from Resources.
            image.Screens = new Texture[] { Resources.Load<Texture>("LoadingScreens/Screen1"), Resources.Load<Texture>("LoadingScreens/Screen2") };
            // The loading bar starts empty.
            screen.loadingBar = Build.Fill(overlay, "LoadingBar", 0f);
            screen.loadingText = Build.Label(overlay, "LoadingText");
            screen.loadingTextClass = screen.loadingText.gameObject.AddComponent<LoadingText>();
            screen.loadingTextClass.Text = screen.loadingText;
            screen.loadingIcon = Build.Obj("LoadingIcon", overlay);
            Text tip = Build.Label(overlay, "Tip");
            tip.gameObject.AddComponent<LoadingScreenTips>().text = tip;
            screen.StartBattle = Build.UIButton(overlay, "StartBattle", "开始");
            screen.StartBattleTransform = screen.StartBattle.transform;
            Keep(root);
        }
    }
}
