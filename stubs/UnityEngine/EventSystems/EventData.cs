// Stand-in for UnityEngine.EventSystems' UIBehaviour, EventSystem, BaseRaycaster, the event data classes
// (AbstractEventData, BaseEventData, PointerEventData) and the pointer/drag handler interfaces.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the UI components.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>
        /// True while the component is enabled on an active GameObject.
        /// </summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    /// <summary>
    /// The scene's event system; current is the one in use (null when there is none).
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    /// <summary>
    /// Base of the raycasters that find the UI under a pointer.
    /// </summary>
    public abstract class BaseRaycaster : UIBehaviour
    {
    }

    /// <summary>
    /// Event data that a handler can mark as used.
    /// </summary>
    public abstract class AbstractEventData
    {
        private bool m_Used;

        public virtual bool used
        {
            get { return m_Used; }
        }

        public virtual void Use()
        {
            m_Used = true;
        }

        public virtual void Reset()
        {
            m_Used = false;
        }
    }

    /// <summary>
    /// Event data of one event system.
    /// </summary>
    public class BaseEventData : AbstractEventData
    {
        // The event system that sent the event.
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    /// <summary>
    /// One pointer (mouse button or touch) event.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        public PointerEventData(EventSystem eventSystem)
            : base(eventSystem)
        {
        }

        /// <summary>
        /// Screen position of the pointer in pixels.
        /// </summary>
        public Vector2 position { get; set; }

        /// <summary>
        /// Movement since the last event, in pixels.
        /// </summary>
        public Vector2 delta { get; set; }

        public InputButton button { get; set; }

        public bool dragging { get; set; }
    }

    public interface IEventSystemHandler
    {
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

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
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
}
