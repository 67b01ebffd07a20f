// Stand-in for UnityEngine.EventSystems.EventTrigger: a component whose entries call their persistent
// calls when a pointer event of their type reaches the object, whether or not a button there is usable.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
    public enum EventTriggerType { PointerClick = 4 }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        public void OnPointerClick(PointerEventData eventData) {
            foreach (Entry e in triggers) if (e.eventID == EventTriggerType.PointerClick) e.callback.Invoke(eventData);
        }
    }
}
