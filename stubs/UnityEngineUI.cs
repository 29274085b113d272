// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and its event system
// (UnityEngine.EventSystems): only the members that the game's scripts and the host use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		List<UnityAction> oyentes = new List<UnityAction>();
		public void AddListener(UnityAction accion) { oyentes.Add(accion); }
		public void Invoke() { foreach (var o in oyentes.ToArray()) o(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current { get; } = new EventSystem();
		/// <summary>Set by the host to the button that a tap reaches.</summary>
		public GameObject currentSelectedGameObject { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
		public bool interactable { get; set; } = true;
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Scrollbar : Behaviour
	{
		public float value { get; set; }
	}
}
