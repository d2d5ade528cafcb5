// Stand-in for UnityEngine.EventSystems (event data, EventTrigger); the engine is not available here.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is dropped here, while Unity keeps it on the event data.
		/// </summary>
		public BaseEventData(EventSystem eventSystem)
		{
		}

		public GameObject selectedObject { get; set; }
	}

	public enum EventTriggerType
	{
		PointerEnter,
		PointerExit,
		PointerDown,
		PointerUp,
		PointerClick,
		Drag,
		Drop,
		BeginDrag,
		EndDrag
	}

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();
	}
}
