// Stand-in for Rewired's InputMapper (key rebinding): a key pressed while it waits on a keyboard map becomes the binding; stops on Stop() or after its timeout.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class InputMapper
    {
        private static readonly List<InputMapper> running = new List<InputMapper>();

        private float startTime;
        private Context context;

        public Options options { get; set; } = new Options();
        public bool isRunning { get; private set; }

        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<StoppedEventData> StoppedEvent;

        public bool Start(Context mappingContext)
        {
            if (mappingContext == null)
            {
                return false;
            }
            isRunning = true;
            startTime = Time.unscaledTime;
            context = mappingContext;
            if (!running.Contains(this))
            {
                running.Add(this);
            }
            ReInput.EnsureDriver();
            return true;
        }

        public void Stop()
        {
            if (!isRunning)
            {
                return;
            }
            isRunning = false;
            running.Remove(this);
            if (StoppedEvent != null)
            {
                StoppedEvent(new StoppedEventData(this));
            }
        }

        public void RemoveAllEventListeners()
        {
            InputMappedEvent = null;
            StoppedEvent = null;
        }

        // A key pressed while a keyboard map waits becomes the binding, then the mapper stops. A
        // timeout of zero or less waits for ever; the clock is unscaled, so it runs while paused.
        internal static void CheckTimeouts()
        {
            List<KeyCode> keys = Input.KeysDown();
            foreach (InputMapper mapper in running.ToArray())
            {
                ControllerMap map = mapper.context.controllerMap;
                if (keys.Count > 0 && map != null && map.controllerType == ControllerType.Keyboard)
                {
                    Pole pole = mapper.context.actionRange == AxisRange.Negative ? Pole.Negative : Pole.Positive;
                    // The key is bound at once with no conflict check, while Rewired's mapper
                    // first raises a conflict event when another binding already uses the element.
                    ActionElementMap bound = map.Bind(mapper.context.actionElementMapToReplace, mapper.context.actionId, pole, keys[0].ToString());
                    if (mapper.InputMappedEvent != null)
                    {
                        mapper.InputMappedEvent(new InputMappedEventData(bound));
                    }
                    mapper.Stop();
                }
                else if (mapper.options.timeout > 0f && Time.unscaledTime >= mapper.startTime + mapper.options.timeout)
                {
                    mapper.Stop();
                }
            }
        }

        internal static void StopAllSilently()
        {
            foreach (InputMapper mapper in running)
            {
                mapper.isRunning = false;
            }
            running.Clear();
        }

        public class Options
        {
            public float timeout { get; set; } = 5f;
            /// <summary>
            /// Nothing here reads these, while the real mapper uses them to skip mouse movement.
            /// </summary>
            public bool ignoreMouseXAxis { get; set; } = true;
            public bool ignoreMouseYAxis { get; set; } = true;
        }

        public class Context
        {
            public int actionId { get; set; }
            public ControllerMap controllerMap { get; set; }
            public AxisRange actionRange { get; set; }
            public ActionElementMap actionElementMapToReplace { get; set; }
        }

        public class InputMappedEventData
        {
            public ActionElementMap actionElementMap { get; private set; }

            internal InputMappedEventData(ActionElementMap actionElementMap)
            {
                this.actionElementMap = actionElementMap;
            }
        }

        public class StoppedEventData
        {
            public InputMapper inputMapper { get; private set; }

            internal StoppedEventData(InputMapper inputMapper)
            {
                this.inputMapper = inputMapper;
            }
        }
    }
}
