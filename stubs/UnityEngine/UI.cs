// Stand-in for Unity's UI system (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// events, the drag interfaces, images, texts, buttons, scroll rects and grid layouts.
// A stand-in, not Unity: nothing is laid out or drawn; the host clicks by invoking onClick and drags by
// calling the IDragHandler family with a PointerEventData.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		// Replaced, never changed in place, so an event copied with its component keeps its own list.
		internal UnityAction[] calls = new UnityAction[0];
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			var list = new List<UnityAction>(calls) { call };
			calls = list.ToArray();
		}

		public void RemoveListener(UnityAction call)
		{
			var list = new List<UnityAction>(calls);
			list.RemoveAll(c => c.Equals(call));
			calls = list.ToArray();
		}

		/// <summary>Calls the listeners in the order added; a listener on a destroyed object is skipped, as in Unity.</summary>
		public void Invoke()
		{
			foreach (UnityAction call in calls)
			{
				if (call.Target is Object o && o == null) continue;
				call();
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 delta { get; set; }
	}

	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		float _fillAmount = 1f;

		public Sprite sprite { get; set; }

		/// <summary>Clamped to 0..1, as in Unity.</summary>
		public float fillAmount
		{
			get => _fillAmount;
			set => _fillAmount = Mathf.Clamp01(value);
		}
	}

	public class Text : MaskableGraphic
	{
		string _text = "";
		public virtual string text { get => _text; set => _text = value ?? ""; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	/// <summary>Keeps its settings; horizontalNormalizedPosition is a plain value, unclamped as Unity's setter is during drags.</summary>
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public bool inertia { get; set; } = true;
		public float scrollSensitivity { get; set; } = 1f;
		public float horizontalNormalizedPosition { get; set; }
	}

	public abstract class LayoutGroup : UIBehaviour { }

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
	}
}
