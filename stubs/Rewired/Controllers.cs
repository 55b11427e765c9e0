// Stand-in for Rewired's controllers (Controller, Keyboard, Mouse, Joystick) and ControllerStatusChangedEventArgs: one keyboard and one mouse, no joysticks.
using System;

namespace Rewired
{
    public abstract class Controller
    {
        public int id { get; private set; }
        public ControllerType type { get; private set; }
        public string name { get; private set; }
        public string hardwareName { get; private set; }

        protected Controller(int id, ControllerType type, string name)
        {
            this.id = id;
            this.type = type;
            this.name = name;
            hardwareName = name;
        }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(0, ControllerType.Keyboard, "Keyboard") { }
    }

    public sealed class Mouse : Controller
    {
        internal Mouse() : base(0, ControllerType.Mouse, "Mouse") { }
    }

    public sealed class Joystick : Controller
    {
        public Guid hardwareIdentifier { get; private set; }

        internal Joystick(int id, string name, Guid hardwareIdentifier) : base(id, ControllerType.Joystick, name)
        {
            this.hardwareIdentifier = hardwareIdentifier;
        }
    }

    public class ControllerStatusChangedEventArgs : EventArgs
    {
    }
}
