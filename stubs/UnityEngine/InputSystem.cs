// Stand-in for the Input System package (UnityEngine.InputSystem): devices whose control state the host sets, and actions with started/performed/canceled events.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public class InputAction
    {
        object value;
        public string name { get; }
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public event Action<CallbackContext> started, performed, canceled;

        public InputAction(string name) { this.name = name; }
        public void Enable() { enabled = true; if (phase == InputActionPhase.Disabled) phase = InputActionPhase.Waiting; }
        public void Disable() { if (phase == InputActionPhase.Started || phase == InputActionPhase.Performed) Cancel(); enabled = false; phase = InputActionPhase.Disabled; }
        /// <summary>
        /// A stored value of another type reads back as default(T) in this stub, whereas the
        /// package throws an InvalidOperationException when the requested type does not match the
        /// control's value type.
        /// </summary>
        public T ReadValue<T>() where T : struct => value is T t ? t : default;

        /// <summary>The host's side: a control bound to this action was actuated with this value.</summary>
        public void Perform(object actuated)
        {
            if (!enabled) return;
            bool first = phase != InputActionPhase.Started && phase != InputActionPhase.Performed;
            value = actuated;
            if (first) { phase = InputActionPhase.Started; started?.Invoke(new CallbackContext(this)); }
            phase = InputActionPhase.Performed;
            performed?.Invoke(new CallbackContext(this));
        }

        /// <summary>The host's side: the control went back to rest.</summary>
        public void Cancel()
        {
            if (!enabled) return;
            value = null;
            phase = InputActionPhase.Canceled;
            canceled?.Invoke(new CallbackContext(this));
            phase = InputActionPhase.Waiting;
        }

        public struct CallbackContext
        {
            readonly InputAction source;
            readonly InputActionPhase at;
            internal CallbackContext(InputAction action) { source = action; at = action.phase; }
            public InputAction action => source;
            public InputActionPhase phase => at;
            public bool started => at == InputActionPhase.Started;
            public bool performed => at == InputActionPhase.Performed;
            public bool canceled => at == InputActionPhase.Canceled;
            /// <summary>The host performs actions itself, not through a device's control, so there is none.</summary>
            public InputControl control => null;
            public T ReadValue<T>() where T : struct => source.ReadValue<T>();
        }
    }

    public class InputControl
    {
        /// <summary>
        /// Nothing ever sets this name, so it stays null in this stub, unlike the package, where
        /// each control carries its own name.
        /// </summary>
        public string name { get; }
    }

    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();
        public string name { get; }
        public InputActionMap(string name) { this.name = name; }
        public InputAction AddAction(string name) { InputAction a = new InputAction(name); actions.Add(a); return a; }
        public InputAction FindAction(string name) => actions.Find(a => a.name == name);
        public bool enabled { get; private set; }
        public void Enable() { enabled = true; foreach (InputAction a in actions) a.Enable(); }
        public void Disable() { enabled = false; foreach (InputAction a in actions) a.Disable(); }
    }

    public class InputDevice
    {
        public List<string> usages { get; } = new List<string>();
    }

    public class Keyboard : InputDevice
    {
        /// <summary>
        /// Starts as a ready keyboard and can be replaced by the host, whereas the package's
        /// Keyboard.current is null when no keyboard is connected and cannot be assigned from
        /// outside.
        /// </summary>
        public static Keyboard current { get; set; } = new Keyboard();
        public Controls.KeyControl enterKey { get; } = new Controls.KeyControl();
        public Controls.KeyControl numpadEnterKey { get; } = new Controls.KeyControl();
        public Controls.KeyControl tabKey { get; } = new Controls.KeyControl();
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; set; } = new Mouse();
        public Controls.Vector2Control position { get; } = new Controls.Vector2Control();
    }

    public class Gamepad : InputDevice
    {
        /// <summary>The gamepads plugged in; none unless the host adds one.</summary>
        public static List<Gamepad> all { get; } = new List<Gamepad>();
        public static Gamepad current => all.Count > 0 ? all[all.Count - 1] : null;
    }

    /// <summary>
    /// An empty component in this stub; the package's PlayerInput sets up actions, devices and
    /// control schemes for a player, and none of that exists here.
    /// </summary>
    public class PlayerInput : MonoBehaviour { }
}

namespace UnityEngine.InputSystem.Controls
{
    /// <summary>A key or button; the host presses and releases it, and the wasXThisFrame flags hold for the frame in which that happened.</summary>
    public class KeyControl
    {
        int pressedFrame = -1, releasedFrame = -1;
        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame => pressedFrame == Time.frameCount;
        public bool wasReleasedThisFrame => releasedFrame == Time.frameCount;
        public void Press() { isPressed = true; pressedFrame = Time.frameCount + 1; }
        public void Release() { isPressed = false; releasedFrame = Time.frameCount + 1; }
    }

    public class Vector2Control
    {
        public Vector2 value;
        public Vector2 ReadValue() => value;
    }
}

namespace UnityEngine.InputSystem.DualShock
{
    public class DualShockGamepad : Gamepad { }
}

namespace UnityEngine.InputSystem.EnhancedTouch
{
    public class Touch { }
}

namespace UnityEngine.InputSystem.UI
{
    // The project names this namespace and uses none of its types.
    internal static class Namespace { }
}
