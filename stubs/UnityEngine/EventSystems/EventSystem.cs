// Stand-in for UnityEngine.EventSystems (engine host, not served by any registry): the current event system keeps the selection and sends select and deselect to the handlers on the objects; clicks and submits come from the caller.
using System.Linq;

namespace UnityEngine.EventSystems {
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
    }

    /// <summary>Base of the UI's behaviours.</summary>
    public class UIBehaviour : MonoBehaviour {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    /// <summary>The latest enabled one is current, until it is disabled.</summary>
    public class EventSystem : UIBehaviour {
        GameObject _selected;

        public static EventSystem current { get; set; }
        public bool sendNavigationEvents { get; set; } = true;
        public GameObject currentSelectedGameObject { get { return _selected; } }

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }

        /// <summary>Deselects the old object's handlers, then selects the new one's.</summary>
        public void SetSelectedGameObject(GameObject selected) {
            if (selected == _selected) return;
            GameObject old = _selected;
            _selected = selected;
            var data = new BaseEventData(this);
            if (old != null) foreach (IDeselectHandler h in Live<IDeselectHandler>(old)) h.OnDeselect(data);
            if (selected != null) foreach (ISelectHandler h in Live<ISelectHandler>(selected)) h.OnSelect(data);
        }

        static T[] Live<T>(GameObject go) {
            return go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
        }
    }
}
