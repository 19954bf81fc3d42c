// Stand-in for the Unity engine: the event system (selection, submit, cancel, click) and event triggers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerClick, Select, Deselect, Submit, Cancel
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();
	}

	public class EventSystem : MonoBehaviour
	{
		static EventSystem active;
		GameObject selected;

		// The scene's event system (the first active one when none is set).
		public static EventSystem current
		{
			get { if (active == null) active = FindObjectOfType<EventSystem>(); return active; }
			set => active = value;
		}

		public GameObject currentSelectedGameObject => selected;

		public void SetSelectedGameObject(GameObject selected)
		{
			if (ReferenceEquals(selected, this.selected)) return;
			var old = this.selected;
			this.selected = selected;
			if (old != null) Execute(old, EventTriggerType.Deselect);
			if (selected != null) Execute(selected, EventTriggerType.Select);
		}

		// The stand-in's pointer click on an object.
		public void Click(GameObject go)
		{
			Execute(go, EventTriggerType.PointerClick);
			Press(go);
		}

		void Update()
		{
			if (selected == null || !selected.activeInHierarchy) return;
			var go = selected;
			if (Input.GetButtonDown("Submit")) { Execute(go, EventTriggerType.Submit); Press(go); }
			if (Input.GetButtonDown("Cancel")) Execute(go, EventTriggerType.Cancel);
		}

		void Execute(GameObject go, EventTriggerType type)
		{
			var trigger = go.GetComponent<EventTrigger>();
			if (trigger == null) return;
			foreach (var entry in trigger.triggers.ToArray())
				if (entry.eventID == type) Guard(() => entry.callback.Invoke(new BaseEventData(this)));
		}

		static void Press(GameObject go)
		{
			var button = go.GetComponent<Button>();
			if (button != null && button.interactable) Guard(button.onClick.Invoke);
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
