// Stand-in for Unity's UI system (stubs/Unity): UnityEngine.Events, UnityEngine.UI components and UnityEngine.EventSystems.EventTrigger.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) => calls.Add(call);

		public void RemoveAllListeners() => calls.Clear();

		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => calls.Add(call);

		public void RemoveAllListeners() => calls.Clear();

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;

		/// <summary>
		/// Setting alignment has no effect in this stub and it cannot be read, unlike Unity, where
		/// Text keeps and uses the anchor.
		/// </summary>
		public TextAnchor alignment { set { } }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }

		public float fillAmount { get; set; } = 1;
	}

	public class Button : Behaviour
	{
		public bool interactable { get; set; } = true;

		[field: NonSerialized] public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public class ButtonClickedEvent : UnityEvent
		{
		}
	}

	public class Toggle : Behaviour
	{
		bool on;

		[NonSerialized] public ToggleEvent onValueChanged = new ToggleEvent();

		// As in Unity, a change of isOn notifies onValueChanged.
		public bool isOn
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}

		public class ToggleEvent : UnityEvent<bool>
		{
		}
	}

	public class ScrollRect : Behaviour
	{
		/// <summary>
		/// The setter ignores its value here, unlike Unity, which scrolls the content to that
		/// position.
		/// </summary>
		public float verticalNormalizedPosition { set { } }
	}

	public class CanvasScaler : Behaviour
	{
	}

	public class GraphicRaycaster : Behaviour
	{
	}

	public class Shadow : Behaviour
	{
	}

	public class Outline : Shadow
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	// A new trigger holds one entry, so delegates[0] exists.
	public class EventTrigger : Behaviour
	{
		[NonSerialized] public List<Entry> delegates = new List<Entry> { new Entry() };

		public class Entry
		{
			public TriggerEvent callback = new TriggerEvent();
		}

		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}
	}
}
