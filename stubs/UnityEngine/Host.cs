// Stand-in for UnityEngine (Unity's engine): the host control API that takes the place of Unity's player loop.
// Used by the example console program and the tests to reset the engine, run frames and send pointer input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // Raised once per frame after Update, with the frame's unscaled delta (Time.deltaTime has the scaled one).
        public static event Action<float> Frame { add { Engine.Frame += value; } remove { Engine.Frame -= value; } }

        // Exceptions thrown by game callbacks (lifecycle messages, coroutines, invokes, event handlers, scene
        // handlers): like Unity they are logged and the frame goes on; they are also collected here.
        public static IReadOnlyList<Exception> Exceptions { get { return Engine.Exceptions; } }

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        // A fresh engine state: every object gone (no callbacks), one empty active scene "Main", no scene event
        // subscribers, time at 0 with timeScale 1, no coroutines/invokes, empty Resources caches, input neutral,
        // PlayerPrefs reloaded from the current PERSISTENT_DATA_PATH.
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            Time.Reset();
            Resources.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            Social.Reset();
            EventSystem.ResetAll();
            PlayerPrefs.Load();
            QuitRequested = false;
        }

        // One frame: async scene operations, Start, FixedUpdate, Update, Frame event, coroutines, Invoke timers,
        // LateUpdate, end-of-frame coroutines, pending Destroy calls, then LoadScene requests made in the frame.
        public static void Step(float deltaTime = 1f / 30f) { Engine.Step(deltaTime); }

        // Steps frames until at least `seconds` of unscaled time have passed (at least one frame).
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            if (deltaTime <= 0f) deltaTime = 1f / 30f;
            float done = 0f;
            do { Step(deltaTime); done += deltaTime; }
            while (done < seconds - 1e-5f && !QuitRequested);
        }

        // An active object whose whole path ("Root/Child/Leaf") matches from a root of a loaded scene or of the
        // DontDestroyOnLoad objects.
        public static GameObject Find(string path) { return Engine.FindGameObject(path, true); }

        // Root objects of all loaded scenes plus the DontDestroyOnLoad ones, in creation order.
        public static IEnumerable<GameObject> Roots()
        {
            return Engine.LiveGameObjects().Where(g => g.transform.parent == null).ToList();
        }

        // A tap like Unity's event system: pointer down, pointer up, then click, each sent to the handlers of the
        // nearest object up the hierarchy (from the tapped one) that handles that event.
        public static bool Tap(string path) { return Tap(Find(path)); }
        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            Vector2 pos = go.transform.position;
            var e = NewEvent(pos);
            e.pointerPressRaycast = e.pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = pos };
            // As Unity's input module: the press goes to the nearest pointer-down handler, else the nearest click
            // handler; the click fires when that same object is the nearest click handler.
            var press = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler)
                        ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            e.pointerPress = press;
            e.rawPointerPress = go;
            if (press != null) ExecuteEvents.Execute(press, e, ExecuteEvents.pointerUpHandler);
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (press != null && press == click && e.eligibleForClick)
            {
                e.clickCount = 1;
                e.clickTime = Time.unscaledTime;
                ExecuteEvents.Execute(click, e, ExecuteEvents.pointerClickHandler);
            }
            return true;
        }

        // Pointer down at pos on the nearest pointer-down handler from go upwards (for joystick-like handlers).
        public static bool PointerDown(GameObject go, Vector2 pos)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var e = NewEvent(pos);
            s_down = e;
            s_downTarget = go;
            e.pointerPressRaycast = e.pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = pos };
            e.pointerPress = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler);
            e.rawPointerPress = go;
            return true;
        }

        // Pointer up at pos, sent to what received the last PointerDown (or the nearest handler from go).
        public static bool PointerUp(GameObject go, Vector2 pos)
        {
            var e = s_down != null && (go == null || go == s_downTarget) ? s_down : NewEvent(pos);
            e.delta = pos - e.position;
            e.position = pos;
            var target = e.pointerPress != null ? e.pointerPress : go;
            s_down = null; s_downTarget = null;
            if (target == null) return false;
            if (e.pointerPress != null) ExecuteEvents.Execute(target, e, ExecuteEvents.pointerUpHandler);
            else ExecuteEvents.ExecuteHierarchy(target, e, ExecuteEvents.pointerUpHandler);
            return true;
        }

        static PointerEventData s_down;
        static GameObject s_downTarget;

        static PointerEventData NewEvent(Vector2 pos)
        {
            return new PointerEventData(EventSystem.current)
            {
                position = pos, pressPosition = pos, button = PointerEventData.InputButton.Left, pointerId = -1,
                clickTime = Time.unscaledTime, eligibleForClick = true
            };
        }
    }
}
