using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.animation
{
	public class UIButtonPressAnimation : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		private Sequence _sequence;
		[SerializeField]
		private Transform _target;
		[SerializeField]
		private bool _ignoreDefaultScale;
		[SerializeField]
		public float _speed = 0.025f;
		[SerializeField]
		private float _scaleFactorSmall = 0.92f;
		[SerializeField]
		private float _scaleFactorRegular = 1f;

		private void Awake()
		{
			if(_target == null)
			{
				_target = transform;
			}
		}

		#region Interface Implementation

		public void OnPointerDown(PointerEventData eventData)
		{
			if(_sequence != null)
			{
				_sequence.Kill();
			}

			_sequence = DOTween.Sequence();
			_sequence.Append(_target.DOScale(new Vector3(_scaleFactorSmall, _scaleFactorSmall, _scaleFactorRegular), _speed));
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if(_sequence != null)
			{
				_sequence.Kill();
			}

			_sequence = DOTween.Sequence();
			_sequence.Append(_target.DOScale(Vector3.one * _scaleFactorRegular, _speed));
		}

		#endregion

		private void OnDisable()
		{
			if(_sequence != null)
			{
				_sequence.Kill();

			}
		}

		private void OnEnable()
		{
			if (!_ignoreDefaultScale)
			{
				#if !UNITY_EDITOR
				_target.localScale = Vector3.one * _scaleFactorRegular;
				#endif
			}
		}
	}
}
