// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces, PointerEventData and
// ExecuteEvents, which hands an event to the nearest handler on an object or above it.
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>
        /// Only Left and Right exist here; Unity's InputButton also has Middle.
        /// </summary>
        public enum InputButton
        {
            Left,
            Right,
        }

        public InputButton button;
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public static class ExecuteEvents
    {
        /// <summary>
        /// The handler gets a PointerEventData here, where Unity's EventFunction takes a
        /// BaseEventData that handlers cast.
        /// </summary>
        public delegate void EventFunction<T>(T handler, PointerEventData eventData);

        /// <summary>Runs the function on the handlers of the nearest object, from root upwards, that has one; returns that object.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData eventData, EventFunction<T> function) where T : IEventSystemHandler
        {
            for (Transform each = root.transform; each != null; each = each.parent)
            {
                var handlers = each.gameObject.components.OfType<T>()
                    .Where(handler => !(handler is Behaviour behaviour) || behaviour.isActiveAndEnabled).ToList();
                if (handlers.Count == 0)
                    continue;
                foreach (T handler in handlers)
                {
                    try
                    {
                        function(handler, eventData);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
                return each.gameObject;
            }
            return null;
        }
    }
}
