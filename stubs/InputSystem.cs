// Stand-in for Unity's Input System: actions with one binding each, and Devices, through which the
// engine's part sets the value a control reads or presses a button. No real device is read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    public class InputAction
    {
        internal readonly string path;

        /// <summary>Only the binding is used here.</summary>
        public InputAction(string name, InputActionType type, string binding) => path = binding;

        public event Action<CallbackContext> performed;

        public void Enable() => Devices.enabled.Add(this);
        public void Disable() => Devices.enabled.Remove(this);

        /// <summary>The bound control's value while enabled, else zero.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            return (TValue)(object)(Devices.enabled.Contains(this) && Devices.values.TryGetValue(path, out var value) ? value : 0f);
        }

        internal void Perform() => performed?.Invoke(new CallbackContext());

        public struct CallbackContext
        {
        }
    }

    /// <summary>Stands in for the input devices: controls by binding path.</summary>
    public static class Devices
    {
        internal static readonly HashSet<InputAction> enabled = new HashSet<InputAction>();
        internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public static void Set(string path, float value) => values[path] = value;

        /// <summary>Raises performed on each enabled action bound to that button.</summary>
        public static void Press(string path)
        {
            foreach (var action in enabled.Where(a => a.path == path).ToArray())
            {
                action.Perform();
            }
        }
    }
}
