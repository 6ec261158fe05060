/*
 * Builds the Essentials scene's control canvas: an InputManager with a touch panel, a paddle
 * layout of four toggles and a joystick layout. Register queues BuildControls for "Essentials".
 * The root stays inactive until pending roots are activated, so InputManager's fields are set
 * before its Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Example
{
    /// <summary>
    /// The driving controls of a mission's Essentials scene: the input manager with its paddle
    /// and joystick layouts and the touch panel.
    /// </summary>
    public static class EssentialsScene
    {
        public static void Register()
        {
            World.AddBuilder("Essentials", BuildControls);
        }

        private static void BuildControls(Scene scene)
        {
            GameObject root = Build.Root("Controls");
            root.AddComponent<Canvas>();
            InputManager input = root.AddComponent<InputManager>();
            input.TouchControlsScreen = Build.Obj("TouchPanel", root);

            // Layouts by ThrottleType: paddles, joystick.
            GameObject paddels = Build.Obj("Paddels", root);
            Toggle throttle = Paddle(paddels, "Throttle", "油门", input.ToggleThrottle);
            Toggle brake = Paddle(paddels, "Brake", "刹车", input.ToggleBrake);
            Toggle left = Paddle(paddels, "Left", "左", input.ToggleLeft);
            Toggle right = Paddle(paddels, "Right", "右", input.ToggleRight);
            // InputToggles receives the same four toggles, in the order throttle, brake, left,
            // right.
            root.AddComponent<InputToggles>().Toggles = new Toggle[] { throttle, brake, left, right };
            // Only the left and right paddles count as steering controls.
            input.SteeringControls = new GameObject[] { left.gameObject, right.gameObject };

            GameObject joystick = Build.Obj("Joystick", root);
            // The joystick's position is set in world space, at 150, 150.
            joystick.transform.position = new Vector3(150f, 150f, 0f);
            CustomJoystick stick = joystick.AddComponent<CustomJoystick>();
            // A deadzone of 0.1 is given to the stick.
            stick.deadzone = 0.1f;
            stick.stickMovement = Build.Add<Image>(joystick, "Stick").transform;
            input.ThrottleControls = new GameObject[] { paddels, joystick };
        }

        private static Toggle Paddle(GameObject parent, string name, string label, UnityEngine.Events.UnityAction<bool> onChange)
        {
            Toggle toggle = Build.Add<Toggle>(parent, name);
            Build.Label(toggle.gameObject, "Text", label);
            // Each change passes the toggle's new on/off value to the InputManager method it was
            // given.
            toggle.onValueChanged.AddListener(onChange);
            return toggle;
        }
    }
}
