// Stand-in for UnityEngine.UI (engine host, not served by any registry): selectables keep their interactable flag, navigation and selection; texts keep their text. Nothing is drawn or laid out.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public struct Navigation {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public struct ColorBlock {
        public float fadeDuration { get; set; }
    }

    /// <summary>
    /// Interactable while its own flag is on and no CanvasGroup on or above it, up to one that ignores
    /// its parent groups, turns interaction off. Selected while the event system has its object
    /// selected.
    /// </summary>
    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler {
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
        [SerializeField] ColorBlock m_Colors = new ColorBlock { fadeDuration = 0.1f };
        bool _hasSelection;

        public bool interactable {
            get { return m_Interactable; }
            set { m_Interactable = value; DoStateTransition(currentSelectionState, false); }
        }
        public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }
        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

        public virtual bool IsInteractable() {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent) {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.interactable) return false;
                if (g != null && g.ignoreParentGroups) break;
            }
            return true;
        }

        protected SelectionState currentSelectionState {
            get { return !IsInteractable() ? SelectionState.Disabled : _hasSelection ? SelectionState.Selected : SelectionState.Normal; }
        }

        /// <summary>Where the look would change; nothing is drawn.</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        public virtual void OnSelect(BaseEventData eventData) { _hasSelection = true; DoStateTransition(currentSelectionState, false); }
        public virtual void OnDeselect(BaseEventData eventData) { _hasSelection = false; DoStateTransition(currentSelectionState, false); }
    }

    public class Button : Selectable {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Text : UIBehaviour {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Image : UIBehaviour { }

    public static class LayoutRebuilder {
        /// <summary>Nothing is laid out, so there is nothing to rebuild.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
