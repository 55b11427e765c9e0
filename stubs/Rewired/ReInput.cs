// Stand-in for Rewired's ReInput: the player and action lists, the project's default keyboard map, plus the start's input injection (Hold/Press/SetAxis) read on the frame clock.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        // Every action name the game passes to Rewired; ids follow this order (a new one goes last,
        // so saved maps keep their ids).
        private static readonly string[] actionNames =
        {
            "BOAT_DRIVE", "BOAT_ENTER", "CHANGE_CATEGORY_LEFT", "CHANGE_CATEGORY_RIGHT", "CHAT_SHOW_HIDE", "CHAT_USE",
            "DRAG_CHANGE", "DRAG_DEC", "DRAG_INC", "DRILLING", "DRINK", "EAT", "FILLET_FISH", "FLOAT_LINE_DECREASE",
            "FLOAT_LINE_INCREASE", "FREEZE_GAME", "FRY", "INTERACT", "KEEP_FISH", "LOOK_HORIZONTAL", "LOOK_VERTICAL",
            "MOVE_HORIZONTAL", "MOVE_VERTICAL", "NET_DOWN", "NET_START", "NET_UP",
            "PAUSE", "PUMP", "REEL_ARCH", "REEL_DEC", "REEL_IN", "REEL_INC", "REEL_OUT", "RESET_THROW", "ROD_STAND_TAKE_ROD",
            "RUN", "SCROLLBAR_AXIS", "START_TOURNAMENT", "STOP_FISHING", "THROW_FAR", "THROW_NEAR", "TUTORIAL_HIDE",
            "UICancel", "UIHorizontal", "UISubmit", "UIVertical", "VR_BOAT_THROTTLE_DOWN", "VR_BOAT_THROTTLE_UP",
            "VR_REEL_GRIP", "VR_TURN_LEFT", "VR_TURN_RIGHT", "ZOOM", "ATTRACTOR"
        };

        // The project's default keyboard map ("Default" category and layout): an action, its key and,
        // for an axis, its negative key. The VR actions come from the headset's controllers only.
        private static readonly string[] defaultKeyboardMap =
        {
            "BOAT_DRIVE F", "BOAT_ENTER E", "CHANGE_CATEGORY_LEFT Q", "CHANGE_CATEGORY_RIGHT E", "CHAT_SHOW_HIDE T",
            "CHAT_USE Return", "DRAG_CHANGE PageUp PageDown", "DRAG_DEC Alpha1", "DRAG_INC Alpha2", "DRILLING Space",
            "DRINK Alpha6", "EAT Alpha7", "FILLET_FISH L", "FLOAT_LINE_DECREASE Alpha3", "FLOAT_LINE_INCREASE Alpha4", "FREEZE_GAME P",
            "FRY Alpha8", "KEEP_FISH K", "LOOK_HORIZONTAL RightArrow LeftArrow",
            "LOOK_VERTICAL UpArrow DownArrow", "MOVE_HORIZONTAL D A", "MOVE_VERTICAL W S", "NET_DOWN G", "NET_START N",
            "NET_UP H", "PAUSE Escape", "PUMP C", "REEL_ARCH Alpha5", "REEL_DEC Minus", "REEL_IN I", "REEL_INC Equals",
            "REEL_OUT O", "RESET_THROW Backspace", "ROD_STAND_TAKE_ROD J", "RUN LeftShift", "SCROLLBAR_AXIS Home End",
            "START_TOURNAMENT Y", "STOP_FISHING X", "THROW_FAR B", "THROW_NEAR V", "TUTORIAL_HIDE F1", "UICancel Escape",
            "UIHorizontal RightArrow LeftArrow", "UISubmit Return", "UIVertical UpArrow DownArrow", "ZOOM Z", "ATTRACTOR M"
        };

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();
        public static bool isReady { get { return true; } }

        // No controller is ever plugged in or out headless.
        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public sealed class PlayerHelper
        {
            private readonly List<Player> list = new List<Player> { new Player(0, "Player0") };

            internal PlayerHelper() { }

            public Player GetPlayer(int playerId)
            {
                return playerId >= 0 && playerId < list.Count ? list[playerId] : null;
            }

            internal IList<Player> All { get { return list; } }
        }

        public sealed class MappingHelper
        {
            private readonly IList<InputAction> actions;

            internal MappingHelper()
            {
                List<InputAction> list = new List<InputAction>();
                for (int i = 0; i < actionNames.Length; i++)
                {
                    list.Add(new InputAction(i, actionNames[i]));
                }
                actions = new ReadOnlyCollection<InputAction>(list);
            }

            public IList<InputAction> Actions { get { return actions; } }

            internal int IdOf(string actionName)
            {
                for (int i = 0; i < actions.Count; i++)
                {
                    if (actions[i].name == actionName)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        internal static void AddDefaultBindings(ControllerMap map)
        {
            if (map.controllerType != ControllerType.Keyboard || map.categoryName != "Default" || map.layoutName != "Default")
            {
                return;
            }
            foreach (string line in defaultKeyboardMap)
            {
                string[] words = line.Split(' ');
                int actionId = mapping.IdOf(words[0]);
                map.Bind(null, actionId, Pole.Positive, words[1]);
                if (words.Length > 2)
                {
                    map.Bind(null, actionId, Pole.Negative, words[2]);
                }
            }
        }

        // ---------------------------------------------------------------- input injection (the start, tests)

        // One injected press or hold of an action. It begins on the first frame that runs after
        // the call, is "down" on that frame only, and is "up" on the first frame it is no longer held.
        private sealed class ButtonState
        {
            public bool pending;
            public int callFrame;
            public bool isPress;
            public float seconds;
            public bool active;
            public int startFrame = -1;
            public float startTime;
            public int endFrame = -1;
        }

        private static readonly Dictionary<string, ButtonState> buttons = new Dictionary<string, ButtonState>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static int lastTickFrame = -1;
        // Keeps float rounding from adding a frame: Hold(a, n / 60f) is held for exactly n frames.
        private const float HoldEpsilon = 0.0001f;
        private static ReInputDriver driver;

        // The action is held from the next frame while Time.unscaledTime < (its time on that frame) + seconds.
        public static void Hold(string action, float seconds)
        {
            Inject(action, false, seconds);
        }

        // The action is down (and held) for exactly one frame: the next frame that runs.
        public static void Press(string action)
        {
            Inject(action, true, 0f);
        }

        // GetAxis/GetAxisRaw of the action return the value until it is set again.
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        // Clears injected input, input event delegates, vibration, running mappers and the bindings.
        public static void ResetInput()
        {
            buttons.Clear();
            axes.Clear();
            lastTickFrame = -1;
            foreach (Player player in players.All)
            {
                player.ResetState();
            }
            InputMapper.StopAllSilently();
        }

        private static void Inject(string action, bool isPress, float seconds)
        {
            if (string.IsNullOrEmpty(action))
            {
                return;
            }
            ButtonState state;
            if (!buttons.TryGetValue(action, out state))
            {
                state = new ButtonState();
                buttons[action] = state;
            }
            state.pending = true;
            state.callFrame = Time.frameCount;
            state.isPress = isPress;
            state.seconds = seconds;
            EnsureDriver();
        }

        // Moves every injected button on to the current frame; runs once per frame, from the first
        // query or from the driver's Update.
        internal static void Tick()
        {
            int frame = Time.frameCount;
            if (frame == lastTickFrame)
            {
                return;
            }
            if (frame < lastTickFrame)
            {
                // The clock was reset (a new run in the same process): only injections made
                // since then are kept.
                List<string> stale = new List<string>();
                foreach (KeyValuePair<string, ButtonState> pair in buttons)
                {
                    if (!pair.Value.pending || pair.Value.callFrame >= frame)
                    {
                        stale.Add(pair.Key);
                    }
                }
                stale.ForEach(k => buttons.Remove(k));
            }
            lastTickFrame = frame;
            // Real (unscaled) time: a hold also ends while the game is paused with timeScale 0.
            float time = Time.unscaledTime;
            foreach (ButtonState state in buttons.Values)
            {
                if (state.pending && frame != state.callFrame)
                {
                    state.pending = false;
                    state.active = true;
                    state.startFrame = frame;
                    state.startTime = time;
                }
                if (state.active && frame != state.startFrame && (state.isPress || time + HoldEpsilon >= state.startTime + state.seconds))
                {
                    state.active = false;
                    state.endFrame = frame;
                }
            }
        }

        internal static bool ButtonHeld(string action)
        {
            Tick();
            ButtonState state;
            return buttons.TryGetValue(action, out state) && state.active;
        }

        internal static bool ButtonDown(string action)
        {
            Tick();
            ButtonState state;
            return buttons.TryGetValue(action, out state) && state.active && state.startFrame == Time.frameCount;
        }

        internal static bool ButtonUp(string action)
        {
            Tick();
            ButtonState state;
            return buttons.TryGetValue(action, out state) && state.endFrame == Time.frameCount;
        }

        internal static float AxisValue(string action)
        {
            float value;
            axes.TryGetValue(action, out value);
            return value;
        }

        internal static void EnsureDriver()
        {
            if (driver == null)
            {
                GameObject go = new GameObject("Rewired Input");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<ReInputDriver>();
            }
        }

        internal static void DriverUpdate()
        {
            Tick();
            foreach (Player player in players.All)
            {
                player.FireInputEvents(UpdateLoopType.Update);
            }
            InputMapper.CheckTimeouts();
        }
    }

    // Runs Rewired's per-frame work: advances injected input, fires input event delegates, times
    // out input mappers.
    internal class ReInputDriver : MonoBehaviour
    {
        private void Update()
        {
            ReInput.DriverUpdate();
        }
    }
}
