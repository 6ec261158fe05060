/*
 * Adds two hub buttons and the two inactive menus they open to the GUI scene: a commanders screen
 * and a settings panel. The commanders screen holds a current-commander panel and one entry per
 * commander. Register queues BuildMenus with World for "GUI". BuildMenus reads GuiScene.Hub and
 * GuiScene.Canvas, so these must be set before it runs. Each menu gets a Back button that closes
 * the current menu. Panel and StatRow fill the shared CommanderBase fields, so the current panel
 * and every list entry get the same rows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The commanders screen (one entry per commander, the current commander) and the settings
    /// panel (controls, sensitivity, aim, camera control), each a menu opened from the hub.
    /// </summary>
    public static class CommandersScene
    {
        public static void Register()
        {
            World.AddBuilder("GUI", BuildMenus);
        }

        private static void BuildMenus(Scene scene)
        {
            Build.MenuButton(GuiScene.Hub, "Commanders_BTN", "指挥官", "Commanders");
            Build.MenuButton(GuiScene.Hub, "Settings_BTN", "设置", "Settings");
            BuildCommanders();
            BuildSettings();
        }

        private static void BuildCommanders()
        {
            GameObject menu = Build.Obj("Commanders", GuiScene.Canvas, false);
            Build.Back(menu);
            GameObject current = Build.Obj("Current", menu);
            // The current-commander panel reuses Panel, so it has the same avatar, name, rank and
            // stat rows as a list entry.
            Panel(current.AddComponent<CurrentCommanderUI>(), current);

            GameObject list = Build.Obj("List", menu);
            // One entry is made for each commander in the Database at build time (Commander0,
            // Commander1, …), and ui.index records its position i.
            for (int i = 0; i < Database.Instance.Commanders.Count; i++)
            {
                GameObject entry = Build.Obj("Commander" + i, list);
                CommanderUI ui = entry.AddComponent<CommanderUI>();
                ui.index = i;
                Panel(ui, entry);
                ui.Selected = Build.Add<Image>(entry, "Selected");
                ui.HardCurrencyButton = Build.UIButton(entry, "Gold", "");
                ui.SoftCurrencyButton = Build.UIButton(entry, "Cash", "");
                ui.SelectButton = Build.UIButton(entry, "Select", "选择");
            }
        }

        /// <summary>
        /// The stat rows, name, rank and avatar that CommanderBase fills.
        /// </summary>
        private static void Panel(CommanderBase ui, GameObject parent)
        {
            ui.Avatar = Build.Add<Image>(parent, "Avatar");
            ui.Name = Build.Label(parent, "Name");
            ui.Rank = Build.Label(parent, "Rank");
            // The out argument writes each row's value Text straight into the CommanderBase field,
            // while the row object itself goes into the matching *Object field.
            ui.PrimaryGunObject = StatRow(parent, "PrimaryGuns", "武器", out ui.PrimaryGunText);
            ui.AutomaticGunObject = StatRow(parent, "AutomaticGuns", "机枪", out ui.AutomaticGunText);
            ui.ArmorObject = StatRow(parent, "Armor", "护甲", out ui.ArmorText);
            ui.SpeedObject = StatRow(parent, "Speed", "机动", out ui.Speed);
        }

        private static GameObject StatRow(GameObject parent, string name, string label, out Text value)
        {
            GameObject row = Build.Obj(name, parent);
            // Every row's caption label is named "PrimaryGun", whatever the stat; only the "Value"
            // label is handed back to the caller.
            Build.Label(row, "PrimaryGun", label);
            Build.Label(row, "LVL");
            value = Build.Label(row, "Value");
            return row;
        }

        private static void BuildSettings()
        {
            GameObject menu = Build.Obj("Settings", GuiScene.Canvas, false);
            Build.Back(menu);
            GameObject controls = Build.Obj("Controls", menu);
            ControlsUI ui = controls.AddComponent<ControlsUI>();
            ui.PaddelsButton = Build.UIButton(controls, "Paddels", "按键");
            ui.JoystickButton = Build.UIButton(controls, "Joystick", "摇杆");
            ui.TiltButton = Build.UIButton(controls, "Tilt", "重力感应");
            ui.TouchButton = Build.UIButton(controls, "Touch", "触摸");
            // A tap on a label at an end of the slider sets that end.
            ui.SensitivitySlider = Build.Add<CameraSensitivity>(controls, "Sensitivity");
            // The slow and fast labels are children of the slider, placed 50 units to its left and
            // right.
            Build.Label(ui.SensitivitySlider.gameObject, "Slow", "慢").transform.localPosition = new Vector3(-50f, 0f, 0f);
            Build.Label(ui.SensitivitySlider.gameObject, "Fast", "快").transform.localPosition = new Vector3(50f, 0f, 0f);
            ui.AimToggleButton = Build.UIButton(controls, "AutoAim", "自动瞄准");
            // IsToggle makes the auto-aim button behave as an on/off toggle rather than a plain
            // button.
            ui.AimToggleButton.IsToggle = true;

            // The button is created with empty text. The picker's Text is found by the child name
            // "Text" that Build.Button gives its label, so that name must not change.
            Button cycle = Build.Button(menu, "CameraControl", "");
            ControlPicker picker = cycle.gameObject.AddComponent<ControlPicker>();
            picker.buttonText = cycle.transform.Find("Text").GetComponent<Text>();
            cycle.onClick.AddListener(picker.SwitchControls);
        }
    }
}
