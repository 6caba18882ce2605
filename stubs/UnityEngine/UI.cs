// Part of the engine stand-in: the UI components and events the scripts use (state only, no drawing).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Experimental.Director
{
	public class DirectorPlayer : Behaviour { }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic { }

	public class Text : MaskableGraphic { }

	public class Selectable : EventSystems.UIBehaviour { }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		/// <summary>
		/// Nothing in this stub calls onClick, unlike Unity, where clicking or submitting the
		/// button invokes it.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable { }
	public class Slider : Selectable { }
	public class Scrollbar : Selectable { }
	public class Dropdown : Selectable { }
	public class ScrollRect : EventSystems.UIBehaviour { }
}
