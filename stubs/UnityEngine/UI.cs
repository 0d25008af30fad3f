// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, UnityEngine.SceneManagement), with only the members the game's scripts
// use. Nothing is drawn: the host prints the texts. Plain own code, not Unity's.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			listeners.Add (call);
		}

		public void RemoveAllListeners ()
		{
			listeners.Clear ();
		}

		public void Invoke ()
		{
			foreach (UnityAction call in listeners.ToArray ())
				call ();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick (PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>A tap invokes onClick while the button is active and interactable.</summary>
	public class Button : MonoBehaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public bool IsInteractable ()
		{
			return interactable;
		}

		public void OnPointerClick (PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable)
				onClick.Invoke ();
		}
	}

	public class Scrollbar : MonoBehaviour
	{
		float barSize;

		/// <summary>Kept within 0..1.</summary>
		public float size { get { return barSize; } set { barSize = value < 0f ? 0f : value > 1f ? 1f : value; } }
	}

	public class Shadow : MonoBehaviour
	{
		public Vector2 effectDistance;
	}
}
