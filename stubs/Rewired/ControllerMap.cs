// Stand-in for Rewired's ControllerMap, ActionElementMap and InputAction: the action list and the per-controller bindings.
using System.Collections.Generic;

namespace Rewired
{
    public class InputAction
    {
        public int id { get; private set; }
        public string name { get; private set; }

        internal InputAction(int id, string name)
        {
            this.id = id;
            this.name = name;
        }
    }

    public class ActionElementMap
    {
        public int id { get; private set; }
        public int actionId { get; private set; }
        public Pole axisContribution { get; private set; }
        public string elementIdentifierName { get; private set; }

        internal ActionElementMap(int id, int actionId, Pole axisContribution, string elementIdentifierName)
        {
            this.id = id;
            this.actionId = actionId;
            this.axisContribution = axisContribution;
            this.elementIdentifierName = elementIdentifierName;
        }
    }

    public class ControllerMap
    {
        private static int nextElementMapId;
        private readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();

        public ControllerType controllerType { get; private set; }
        public int controllerId { get; private set; }
        public string categoryName { get; private set; }
        public string layoutName { get; private set; }

        internal ControllerMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
        {
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.categoryName = categoryName;
            this.layoutName = layoutName;
        }

        public IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId)
        {
            return elementMaps.FindAll(m => m.actionId == actionId);
        }

        public bool ContainsAction(int actionId)
        {
            return elementMaps.Exists(m => m.actionId == actionId);
        }

        internal IList<ActionElementMap> AllElementMaps { get { return elementMaps.AsReadOnly(); } }

        public ActionElementMap GetElementMap(int elementMapId)
        {
            return elementMaps.Find(m => m.id == elementMapId);
        }

        // A new binding of the action to the element, in place of the replaced one (if any).
        internal ActionElementMap Bind(ActionElementMap replaced, int actionId, Pole pole, string elementName)
        {
            elementMaps.Remove(replaced);
            ActionElementMap map = new ActionElementMap(++nextElementMapId, actionId, pole, elementName);
            elementMaps.Add(map);
            return map;
        }

        internal void Clear()
        {
            elementMaps.Clear();
        }

        // Keyboard and mouse bindings are all buttons here, so every binding of the action goes.
        public void DeleteButtonMapsWithAction(int actionId)
        {
            elementMaps.RemoveAll(m => m.actionId == actionId);
        }
    }
}
