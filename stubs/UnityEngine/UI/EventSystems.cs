// Stand-in for the Unity engine (UnityEngine.EventSystems): UIBehaviour, pointer events, EventTrigger, EventSystem, written for this project.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    // Base of the UI components: the messages Unity sends, overridable.
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }
    }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        // Host: a tap on the object: pointer down, up and click go to its enabled handlers, as
        // the input module sends them when the pointer is pressed and released over it.
        public static void Click(GameObject target)
        {
            PointerEventData data = new PointerEventData(null);
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(target))
            {
                h.OnPointerDown(data);
            }
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(target))
            {
                h.OnPointerUp(data);
            }
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target))
            {
                h.OnPointerClick(data);
            }
        }

        static System.Collections.Generic.List<T> Handlers<T>(GameObject target)
        {
            System.Collections.Generic.List<T> found = new System.Collections.Generic.List<T>();
            if (!target.activeInHierarchy)
            {
                return found;
            }
            foreach (T h in target.GetComponents<T>())
            {
                if (!(h is Behaviour b) || b.enabled)
                {
                    found.Add(h);
                }
            }
            return found;
        }
    }
}
