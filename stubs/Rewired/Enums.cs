// Stand-in for Rewired's enums (ControllerType, Pole, AxisRange, UpdateLoopType, InputActionEventType) and InputActionEventData.
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2,
        Custom = 20
    }

    public enum Pole
    {
        Positive = 0,
        Negative = 1
    }

    public enum AxisRange
    {
        Full = 0,
        Positive = 1,
        Negative = 2
    }

    public enum UpdateLoopType
    {
        Update = 0,
        FixedUpdate = 1,
        OnGUI = 2
    }

    /// <summary>
    /// Only three of Rewired's event types exist here, and its others, such as the axis events, are
    /// absent.
    /// </summary>
    public enum InputActionEventType
    {
        ButtonPressed = 1,
        ButtonJustPressed = 2,
        ButtonJustReleased = 3
    }

    public struct InputActionEventData
    {
        public readonly int playerId;
        public readonly int actionId;
        public readonly string actionName;
        public readonly InputActionEventType eventType;
        public readonly UpdateLoopType updateLoop;

        public InputActionEventData(int playerId, int actionId, string actionName, InputActionEventType eventType, UpdateLoopType updateLoop)
        {
            this.playerId = playerId;
            this.actionId = actionId;
            this.actionName = actionName;
            this.eventType = eventType;
            this.updateLoop = updateLoop;
        }
    }
}
