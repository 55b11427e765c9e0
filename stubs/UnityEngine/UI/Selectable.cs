// Stand-in for Unity's UnityEngine.UI.Selectable (with up/down navigation between a panel's buttons) and its settings (ColorBlock, Navigation, SpriteState, AnimationTriggers).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        private bool m_Interactable = true;

        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public SpriteState spriteState { get; set; }
        public AnimationTriggers animationTriggers { get; set; } = new AnimationTriggers();
        public Graphic targetGraphic { get; set; }

        // Turning it off drops the selection from it, as the event system would.
        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
            }
        }

        /// <summary>
        /// Unity also requires every parent CanvasGroup to allow interaction; this stub reads only
        /// its own flag.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        // Navigation without a layout: the next or previous active, interactable button under the
        // same canvas (the panel), in hierarchy order; none past the ends.
        public Selectable FindSelectableOnDown()
        {
            return FindSelectable(1);
        }

        public Selectable FindSelectableOnUp()
        {
            return FindSelectable(-1);
        }

        private Selectable FindSelectable(int step)
        {
            // Only Buttons count and the navigation mode is ignored, unlike Unity; with no parent
            // Canvas this throws.
            Button[] all = GetComponentInParent<Canvas>().GetComponentsInChildren<Button>();
            for (int i = Array.IndexOf(all, this) + step; i >= 0 && i < all.Length; i += step)
            {
                if (all[i].IsActive() && all[i].IsInteractable())
                {
                    return all[i];
                }
            }
            return null;
        }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = new Color(1f, 1f, 1f, 1f),
                    highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
                    selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
                    colorMultiplier = 1f,
                    fadeDuration = 0.1f
                };
            }
        }
    }

    [Serializable]
    public struct Navigation
    {
        [Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode { get; set; }

        public static Navigation defaultNavigation
        {
            get { return new Navigation { mode = Mode.Automatic }; }
        }
    }

    [Serializable]
    public struct SpriteState
    {
    }

    [Serializable]
    public class AnimationTriggers
    {
    }
}
