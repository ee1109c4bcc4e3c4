// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem (no pointer unless one is set), PointerEventData and the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		// Whether a pointer is over a UI object; nothing hovers unless the player or a test sets it.
		public bool pointerOverGameObject;

		void OnEnable()
		{
			current = this;
		}

		void OnDisable()
		{
			if (current == this)
				current = null;
		}

		public bool IsPointerOverGameObject()
		{
			return pointerOverGameObject;
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return pointerOverGameObject;
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public int pointerId;
		public Vector2 position;
		public GameObject pointerPress;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}
