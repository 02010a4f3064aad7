// Stand-in for the Unity engine: the UI event system (selection, raycasts against UI rects, pointer hover).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public abstract class BaseRaycaster : UIBehaviour { }

    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        GameObject selected;
        [NonSerialized] HashSet<MonoBehaviour> hovered = new HashSet<MonoBehaviour>();

        public GameObject currentSelectedGameObject => selected;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this) current = null;
        }

        /// <summary>
        /// Returns every active Graphic whose rect holds the point, unsorted, with none of the
        /// raycastTarget, canvas or depth handling of Unity's raycasters.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (Graphic g in FindObjectsOfType<Graphic>())
                if (g.isActiveAndEnabled && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
        }

        /// <summary>
        /// Hover is tracked here instead of through an input module: enter and exit go only to
        /// handlers on the pointed rect itself, never to its parents, and clicks, drags and pointer
        /// selection are not sent.
        /// </summary>
        void Update()
        {
            Vector2 mouse = Input.mousePosition;
            hovered.RemoveWhere(b => b == null);
            foreach (MonoBehaviour b in FindObjectsOfType<MonoBehaviour>())
            {
                if (!(b is IPointerEnterHandler || b is IPointerExitHandler) || !b.isActiveAndEnabled) continue;
                var rect = b.transform as RectTransform;
                if (rect == null) continue;
                bool inside = RectTransformUtility.RectangleContainsScreenPoint(rect, mouse);
                if (inside && hovered.Add(b))
                    (b as IPointerEnterHandler)?.OnPointerEnter(new PointerEventData(this) { position = mouse });
                else if (!inside && hovered.Remove(b))
                    (b as IPointerExitHandler)?.OnPointerExit(new PointerEventData(this) { position = mouse });
            }
        }
    }

    public enum EventTriggerType { PointerEnter, PointerExit }

    // Calls the listeners of each entry whose pointer event it receives, as a scene wires them.
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Fire(EventTriggerType id, BaseEventData data)
        {
            foreach (var entry in triggers) if (entry.eventID == id) entry.callback.Invoke(data);
        }

        public void OnPointerEnter(PointerEventData eventData) => Fire(EventTriggerType.PointerEnter, eventData);
        public void OnPointerExit(PointerEventData eventData) => Fire(EventTriggerType.PointerExit, eventData);
    }
}
