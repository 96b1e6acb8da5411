// Part of the Rewired stand-in, not a library type: the device that the host or a test works, in place of real hardware.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired {
    /// <summary>
    /// Button and axis states per player index and action name. As a polled device would, a change
    /// shows from the next frame the engine runs (Time.frameCount + 1) and lasts until changed
    /// again; a button's press or release is reported on that frame alone. Call Clear when the
    /// engine's frame count starts over.
    /// </summary>
    public static class VirtualDevice {
        class State<T> {
            public T before, after;
            public int at;
            public T At(int frame) { return frame >= at ? after : before; }
        }

        static readonly Dictionary<(int, string), State<bool>> _buttons = new Dictionary<(int, string), State<bool>>();
        static readonly Dictionary<(int, string), State<float>> _axes = new Dictionary<(int, string), State<float>>();

        internal static readonly List<Controller> joysticks = new List<Controller>();

        /// <summary>Plugs in a joystick; it is listed from then on.</summary>
        public static void Connect(Controller joystick) { joysticks.Add(joystick); }

        public static void SetButton(int player, string action, bool held) { Set(_buttons, player, action, held); }
        public static void SetAxis(int player, string action, float value) { Set(_axes, player, action, value); }

        /// <summary>Releases every button, zeroes every axis and unplugs the joysticks at once.</summary>
        public static void Clear() {
            _buttons.Clear();
            _axes.Clear();
            joysticks.Clear();
        }

        static void Set<T>(Dictionary<(int, string), State<T>> states, int player, string action, T value) {
            if (!states.TryGetValue((player, action), out State<T> s)) states[(player, action)] = s = new State<T>();
            s.before = s.At(Time.frameCount);
            s.after = value;
            s.at = Time.frameCount + 1;
        }

        internal static bool Held(int player, string action) {
            return _buttons.TryGetValue((player, action), out State<bool> s) && s.At(Time.frameCount);
        }

        internal static bool Pressed(int player, string action) {
            return _buttons.TryGetValue((player, action), out State<bool> s) && s.at == Time.frameCount && s.after && !s.before;
        }

        internal static bool Released(int player, string action) {
            return _buttons.TryGetValue((player, action), out State<bool> s) && s.at == Time.frameCount && !s.after && s.before;
        }

        internal static float Axis(int player, string action) {
            return _axes.TryGetValue((player, action), out State<float> s) ? s.At(Time.frameCount) : 0f;
        }
    }
}
