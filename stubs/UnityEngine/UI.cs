// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): the components keep their
// values and a button's click calls what the editor wired to it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		private class PersistentCall
		{
			public Object target;
			public string method;
			public object[] args;
		}

		private List<PersistentCall> persistent = new List<PersistentCall>();
		private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		/// <summary>
		/// What the editor stores when a method of an object is wired to the event in the inspector.
		/// </summary>
		public void AddPersistentListener(Object target, string method, params object[] args)
		{
			persistent.Add(new PersistentCall { target = target, method = method, args = args });
		}

		public void Invoke()
		{
			foreach (PersistentCall call in persistent.Where(c => c.target).ToList())
				call.target.GetType().GetMethod(call.method).Invoke(call.target, call.args);
			foreach (UnityAction call in listeners.ToList())
				call();
		}

		/// <summary>
		/// Instantiate keeps the wired calls, pointed at the copies; listeners added by code are not
		/// kept.
		/// </summary>
		internal UnityEvent CopyWith(System.Func<Object, Object> remap)
		{
			UnityEvent copy = (UnityEvent)MemberwiseClone();
			copy.persistent = persistent.Select(c => new PersistentCall { target = remap(c.target), method = c.method, args = c.args }).ToList();
			copy.listeners = new List<UnityAction>();
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class InputField : Behaviour
	{
		internal static InputField focused;
		public string text = string.Empty;

		/// <summary>
		/// The field that the host types into has the focus.
		/// </summary>
		public bool isFocused { get { return focused == this; } }

		public void ActivateInputField()
		{
			focused = this;
		}
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
