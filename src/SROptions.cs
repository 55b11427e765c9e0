/*
 * Exposes a single shared options object through the static Current property. Its public toggle
 * methods each forward one call to VRManager.Instance. The nested attributes carry a range, an
 * increment, a sort priority or a display name, and can be placed on properties and, for sort and
 * display name, on methods. OnPropertyChanged raises the PropertyChanged event for listeners that
 * track changes by property name.
 */
using System;
using System.Diagnostics.CodeAnalysis;

public class SROptions
{
    /// <summary>
    /// Created once when the class is first used; every caller that goes through Current shares
    /// this one instance.
    /// </summary>
    private static readonly SROptions _current = new SROptions();

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        /// <summary>
        /// Upper bound of the allowed range, stored as given; the constructor does not check that
        /// it is at least Min.
        /// </summary>
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : Attribute
    {
        /// <summary>
        /// A plain integer priority; how it is ordered is up to the reader of the attribute.
        /// </summary>
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }

    public SROptions()
    {
    }

    public void ToggleRenderResolution()
    {
        VRManager.Instance.ToggleEyeTextureResolutionScale();
    }

    public void ToggleShadows()
    {
        VRManager.Instance.ToggleShadows();
    }

    public void ToggleShadowsQuality()
    {
        VRManager.Instance.ToggleShadowsQuality();
    }

    public void ToggleVR()
    {
        VRManager.Instance.ToggleVR();
    }

    public void ToggleLODMax()
    {
        VRManager.Instance.ToggleLODMax();
    }

    public void ToggleLODBias()
    {
        VRManager.Instance.ToggleLODBias();
    }

    public void ToggleDOF()
    {
        VRManager.Instance.ToggleDOF();
    }

    public void ToggleRenderViewportScale()
    {
        VRManager.Instance.ToggleRenderViewportScale();
    }

    public void ToggleFishDistanceBehavior()
    {
        VRManager.Instance.ToggleFishDistanceBehavior();
    }

    public void ToggleGlobalFog()
    {
        VRManager.Instance.ToggleGlobalFog();
    }

    public void ToggleStrongFog()
    {
        VRManager.Instance.ToggleStrongFog();
    }

    public void ToggleTonemapping()
    {
        VRManager.Instance.ToggleTonemapping();
    }

    public static SROptions Current { get { return _current; } }

    public event SROptionsPropertyChanged PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
        // Does nothing when no handler is subscribed, so it is safe to call before anyone listens.
        if (PropertyChanged != null)
            PropertyChanged(this, propertyName);
    }
}
