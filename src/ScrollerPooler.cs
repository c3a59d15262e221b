/*
 * Marks a placeholder cell in a pooled scroll list and carries the ID passed to listeners when the
 * cell fills.
 */
using UnityEngine;

public class ScrollerPooler : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] public int ID;
    #endregion

    #region Private Members
    public RectTransform rectTransform;
    private bool _active = true;
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        rectTransform = transform.GetComponent<RectTransform>();
    }
    #endregion

    #region Public Methods
    public bool Active
    {
        get
        {
            return _active;
        }

        set
        {
            // Writing the same value again skips SetActive; _active starts true, so setting true
            // first does nothing.
            if (_active == value)
            {
                return;
            }

            _active = value;
            gameObject.SetActive(_active);
        }
    }
    #endregion
}
