/*
 * A canvas holding confirm and cancel buttons that follows an entity during placement. OnEnable
 * wires the buttons to the ConfirmButtonClicked and CancelButtonClicked events and hides them, and
 * ShowCanvas and HideCanvas toggle the buttons. SetMatrix and SetTileSize should be called before
 * RepositionCanvas. RepositionCanvas turns tile coordinates into a world position and switches the
 * confirm button between its placeable and blocked looks.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.site
{
    public class EntityPlacementCanvasView : View
    {
        [SerializeField]
        private Canvas _entityPlacementCanvas;

        [SerializeField]
        private Button _confirmButton;

        [SerializeField]
        private Transform _confirmButtonActiveTransform;

        [SerializeField]
        private Transform _confirmButtonInactiveTransform;

        [SerializeField]
        private Button _cancelButton;

        /// <summary>
        /// The matrix and tile sizes keep their default values until SetMatrix and SetTileSize are
        /// called.
        /// </summary>
        private Matrix4x4 _matrix;
        private float _tileWidthWorld;
        private float _tileHeightWorld;

        private Vector3 _position;

        protected override void OnEnable()
        {
            base.OnEnable();
            _cancelButton.onClick.AddListener(OnCancelButtonClicked);
            _confirmButton.onClick.AddListener(OnConfirmButtonClicked);
            // The buttons start hidden each time the view is enabled and stay hidden until
            // ShowCanvas is called.
            HideCanvas();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _cancelButton.onClick.RemoveListener(OnCancelButtonClicked);
            _confirmButton.onClick.RemoveListener(OnConfirmButtonClicked);
        }

        public event Action ConfirmButtonClicked;
        public event Action CancelButtonClicked;

        private void OnCancelButtonClicked()
        {
            if (CancelButtonClicked != null)
            {
                CancelButtonClicked();
            }
        }

        private void OnConfirmButtonClicked()
        {
            if (ConfirmButtonClicked != null)
            {
                ConfirmButtonClicked();
            }
        }

        public void Initialize()
        {
        }

        internal void SetMatrix(Matrix4x4 matrix)
        {
            _matrix = matrix;
        }

        public void SetTileSize(float tileWidthWorld, float tileHeightWorld)
        {
            _tileWidthWorld = tileWidthWorld;
            _tileHeightWorld = tileHeightWorld;
        }

        internal virtual void ShowCanvas()
        {
            _confirmButton.gameObject.SetActive(true);
            _cancelButton.gameObject.SetActive(true);
        }

        internal virtual void HideCanvas()
        {
            _confirmButton.gameObject.SetActive(false);
            _cancelButton.gameObject.SetActive(false);
        }

        internal void RepositionCanvas(Vector2 coordinates, bool isPlaceable)
        {
            // Tile coordinates are scaled to world units with y flipped, then mapped by the
            // matrix; for example, (2, 3) with tiles of 1.5 by 0.75 gives (3, -2.25) before the
            // matrix.
            _position = coordinates;
            _position.x *= _tileWidthWorld;
            _position.y *= -_tileHeightWorld;
            _position = _matrix.MultiplyPoint(_position);
            // Z is set to 0 whatever the matrix produces.
            _entityPlacementCanvas.transform.position = new Vector3(_position.x, _position.y, 0);
            // Disabling the Button component stops clicks while the object stays visible; the two
            // child transforms swap so the matching look is shown.
            _confirmButton.enabled = isPlaceable;
            _confirmButtonActiveTransform.gameObject.SetActive(isPlaceable);
            _confirmButtonInactiveTransform.gameObject.SetActive(!isPlaceable);
        }
    }
}
