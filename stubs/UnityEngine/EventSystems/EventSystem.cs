// Stand-in for UnityEngine.EventSystems: the current EventSystem holds the selected object; pointer
// events reach the handler interfaces through ExecuteEvents, as the host sends them.
namespace UnityEngine.EventSystems {
    public class UIBehaviour : MonoBehaviour { }
    public class BaseRaycaster : UIBehaviour { }

    public class BaseEventData {
        public GameObject selectedObject;
    }

    public class PointerEventData : BaseEventData {
        public Vector2 position;
        public GameObject pointerPress;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventSystem : UIBehaviour {
        static EventSystem active;
        GameObject selected;
        public static EventSystem current {
            get { return active ? active : active = FindObjectOfType<EventSystem>(); }
            set { active = value; }
        }
        public GameObject currentSelectedGameObject => selected;
        /// <summary>
        /// Only stores the object in this stub, while Unity's SetSelectedGameObject also sends
        /// deselect and select events to the old and new objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;
    }
}
