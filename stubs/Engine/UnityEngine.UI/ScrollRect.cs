// Stand-in for UnityEngine.UI.ScrollRect: a scrolled view; the content and the normalized positions are kept
// (setting one invokes onValueChanged); drags cause no scrolling motion.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		private Vector2 normalized;

		public RectTransform content { get; set; }

		public bool horizontal { get; set; } = true;

		public bool vertical { get; set; } = true;

		public Vector2 velocity { get; set; }

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		public float horizontalNormalizedPosition
		{
			get { return normalized.x; }
			set { SetNormalized(new Vector2(value, normalized.y)); }
		}

		public float verticalNormalizedPosition
		{
			get { return normalized.y; }
			set { SetNormalized(new Vector2(normalized.x, value)); }
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			velocity = new Vector2(0f, 0f);
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}

		private void SetNormalized(Vector2 value)
		{
			normalized = value;
			// Raised at once on every set, even when the value is unchanged; Unity raises
			// onValueChanged from LateUpdate, and only when the content has moved.
			onValueChanged.Invoke(value);
		}
	}
}
