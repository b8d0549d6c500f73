// Plain stand-in for Unity UI (UnityEngine.UI / EventSystems / Events) and NGUI's UILabel and UI2DSprite, written from the scripts' calls, not the real UI: no drawing, no layout, no raycasts.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic { }

	public class RawImage : Graphic { }

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		/// <summary>
		/// Nothing here ever invokes onClick; Unity's Button invokes it when clicked or submitted,
		/// so here only code calling Invoke fires it.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;
		ToggleGroup m_Group;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (value && m_Group) m_Group.NotifyToggleOn(this);
				onValueChanged.Invoke(value);
			}
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group) m_Group.Unregister(this);
				m_Group = value;
				if (!value) return;
				value.Register(this);
				if (m_IsOn) value.NotifyToggleOn(this);
			}
		}

		// A copy made by Instantiate keeps the group reference; make sure the group knows it.
		void OnEnable() { if (m_Group) m_Group.Register(this); }

	}

	public class ToggleGroup : Behaviour
	{
		List<Toggle> m_Toggles = new List<Toggle>();

		internal void Register(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
		internal void Unregister(Toggle t) { m_Toggles.Remove(t); }

		internal void NotifyToggleOn(Toggle on)
		{
			foreach (Toggle t in m_Toggles.ToArray())
				if (t && t != on) t.isOn = false;
		}

		public IEnumerable<Toggle> ActiveToggles()
		{
			List<Toggle> on = new List<Toggle>();
			foreach (Toggle t in m_Toggles) if (t && t.isOn) on.Add(t);
			return on;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }

		// The host drives the game through scripts, never through a UI raycaster: no pointer is ever over UI.
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public int pointerId;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public override string ToString() { return "PointerEventData position " + position; }
	}
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UI2DSprite : MonoBehaviour
{
	public Color color = Color.white;
}
