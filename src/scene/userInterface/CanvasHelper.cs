/*
 * Holds serialized references to a canvas, its scaler, a safe-area rect and a 1024×576 reference
 * resolution; it declares no methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace scene.userInterface
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasHelper : MonoBehaviour
	{
		[SerializeField]
		private Canvas _canvas;
		
		[SerializeField]
		private CanvasScaler _scaler;
		
		[SerializeField]
		private RectTransform _safeAreaTransform;

		bool _deviceIsIphoneX;

		[SerializeField] private Vector2 _wantedReferenceResolution = new Vector2(1024, 576);
	}
}
