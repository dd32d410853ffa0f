// Stand-in for UnityEngine.UI (Text, Image, Button), UnityEngine.Events (UnityAction, UnityEvent) and the UnityEngine.SceneManagement
// namespace that SceneManager.cs imports. Nothing is drawn: a press is the example's call of Button.onClick.Invoke().
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

// SceneManager.cs imports the namespace and calls nothing in it; a namespace needs a type to exist.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }
}
