// Stand-in for Rewired's Player: buttons and axes read from the injected input and the keys its keyboard map binds, input event delegates, vibration values and the controller/map helpers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        private sealed class InputEventEntry
        {
            public Action<InputActionEventData> callback;
            public UpdateLoopType updateLoop;
            public InputActionEventType eventType;
            public string actionName;
        }

        private readonly List<InputEventEntry> inputEvents = new List<InputEventEntry>();
        // Motor index -> (level, Time.unscaledTime when it stops; infinity for no timed stop).
        private readonly Dictionary<int, KeyValuePair<float, float>> vibration = new Dictionary<int, KeyValuePair<float, float>>();

        public int id { get; private set; }
        public string name { get; private set; }
        public ControllerHelper controllers { get; private set; }

        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name;
            controllers = new ControllerHelper();
        }

        // ---------------------------------------------------------------- buttons and axes

        // An axis set away from zero also counts as the button held.
        public bool GetButton(string actionName) { return ReInput.ButtonHeld(actionName) || ReInput.AxisValue(actionName) != 0f || Keys(actionName, Input.GetKey) != 0f; }
        public bool GetButtonDown(string actionName) { return ReInput.ButtonDown(actionName) || Keys(actionName, Input.GetKeyDown) != 0f; }
        public bool GetButtonUp(string actionName) { return ReInput.ButtonUp(actionName) || Keys(actionName, Input.GetKeyUp) != 0f; }
        /// <summary>
        /// This is the same as GetAxisRaw here, while Rewired's GetAxis applies the input
        /// behavior's sensitivity and smoothing.
        /// </summary>
        public float GetAxis(string actionName) { return GetAxisRaw(actionName); }

        // A held button adds +1 to the axis, clamped to [-1, 1] like several bound elements.
        public float GetAxisRaw(string actionName)
        {
            float value = ReInput.AxisValue(actionName) + (ReInput.ButtonHeld(actionName) ? 1f : 0f) + Keys(actionName, Input.GetKey);
            return Mathf.Clamp(value, -1f, 1f);
        }

        // The keys of the player's keyboard map bound to the action that pass the test: +1 each on
        // the positive pole, -1 on the negative one.
        private float Keys(string actionName, Func<KeyCode, bool> test)
        {
            float value = 0f;
            foreach (ActionElementMap element in controllers.maps.GetMap(ControllerType.Keyboard, 0, "Default", "Default").ElementMapsWithAction(ReInput.mapping.IdOf(actionName)))
            {
                if (test((KeyCode)Enum.Parse(typeof(KeyCode), element.elementIdentifierName)))
                {
                    value += element.axisContribution == Pole.Negative ? -1f : 1f;
                }
            }
            return value;
        }

        // ---------------------------------------------------------------- input events

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, string actionName)
        {
            if (callback == null)
            {
                return;
            }
            inputEvents.Add(new InputEventEntry { callback = callback, updateLoop = updateLoop, eventType = eventType, actionName = actionName });
            ReInput.EnsureDriver();
        }

        public void RemoveInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, string actionName)
        {
            inputEvents.RemoveAll(e => e.callback == callback && e.updateLoop == updateLoop && e.eventType == eventType && e.actionName == actionName);
        }

        internal void FireInputEvents(UpdateLoopType updateLoop)
        {
            // A copy, because a callback may add or remove delegates.
            foreach (InputEventEntry entry in inputEvents.ToArray())
            {
                if (entry.updateLoop != updateLoop || !inputEvents.Contains(entry))
                {
                    continue;
                }
                bool fire = false;
                switch (entry.eventType)
                {
                    case InputActionEventType.ButtonJustPressed: fire = GetButtonDown(entry.actionName); break;
                    case InputActionEventType.ButtonPressed: fire = GetButton(entry.actionName); break;
                    case InputActionEventType.ButtonJustReleased: fire = GetButtonUp(entry.actionName); break;
                }
                if (fire)
                {
                    entry.callback(new InputActionEventData(id, ReInput.mapping.IdOf(entry.actionName), entry.actionName, entry.eventType, updateLoop));
                }
            }
        }

        // ---------------------------------------------------------------- vibration

        public void SetVibration(int motorIndex, float motorLevel)
        {
            // This only records the level for GetVibration, and no device is driven, while Rewired
            // sends it to the player's joysticks.
            vibration[motorIndex] = new KeyValuePair<float, float>(motorLevel, float.PositiveInfinity);
        }

        public void SetVibration(int motorIndex, float motorLevel, float duration)
        {
            vibration[motorIndex] = new KeyValuePair<float, float>(motorLevel, Time.unscaledTime + duration);
        }

        public float GetVibration(int motorIndex)
        {
            KeyValuePair<float, float> v;
            return vibration.TryGetValue(motorIndex, out v) && Time.unscaledTime < v.Value ? v.Key : 0f;
        }

        public void StopVibration() { vibration.Clear(); }

        internal void ResetState()
        {
            inputEvents.Clear();
            vibration.Clear();
            controllers = new ControllerHelper();
        }

        // ---------------------------------------------------------------- controllers

        public sealed class ControllerHelper
        {
            private readonly Keyboard keyboard = new Keyboard();
            private readonly Mouse mouse = new Mouse();
            private readonly List<Joystick> joysticks = new List<Joystick>();

            public MapHelper maps { get; private set; }

            internal ControllerHelper()
            {
                maps = new MapHelper();
            }

            public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }
            public int joystickCount { get { return joysticks.Count; } }

            public Controller GetController(ControllerType controllerType, int controllerId)
            {
                switch (controllerType)
                {
                    case ControllerType.Keyboard: return controllerId == keyboard.id ? keyboard : null;
                    case ControllerType.Mouse: return controllerId == mouse.id ? mouse : null;
                    case ControllerType.Joystick: return joysticks.Find(j => j.id == controllerId);
                }
                return null;
            }

            public sealed class MapHelper
            {
                private readonly Dictionary<string, ControllerMap> loaded = new Dictionary<string, ControllerMap>();

                internal MapHelper() { }

                // One map per controller, category and layout; a new one holds the project's default
                // bindings (the keyboard's "Default" map is the only one that has any).
                public ControllerMap GetMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
                {
                    string key = controllerType + "/" + controllerId + "/" + categoryName + "/" + layoutName;
                    ControllerMap map;
                    // A map is created on its first request here, while Rewired gives null for a
                    // map the player has not loaded.
                    if (!loaded.TryGetValue(key, out map))
                    {
                        map = new ControllerMap(controllerType, controllerId, categoryName, layoutName);
                        ReInput.AddDefaultBindings(map);
                        loaded[key] = map;
                    }
                    return map;
                }

                // Replaces the maps of that controller type with fresh default ones.
                public void LoadDefaultMaps(ControllerType controllerType)
                {
                    List<string> keys = new List<string>(loaded.Keys);
                    foreach (string key in keys)
                    {
                        if (loaded[key].controllerType == controllerType)
                        {
                            loaded.Remove(key);
                        }
                    }
                }
            }
        }
    }
}
