// Stand-in for BitStrap's inspector attributes (ReadOnly, Button, HelpBox): markers only, no editor drawing.
using System;

namespace BitStrap
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class ButtonAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class HelpBoxAttribute : Attribute
    {
        public string message;

        public HelpBoxAttribute(string message)
        {
            this.message = message;
        }
    }
}
