using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A scroll rect inside another: a drag that runs mostly along the axis this one does not scroll
/// is handed to the parent scroll rect, so the outer list still scrolls across the inner one.
/// </summary>
public class ScrollRectNested : ScrollRect
{
    private ScrollRect _parentScrollRect;
    private bool _routeToParent;

    public void SetParentScrollRect(ScrollRect parentScrollRect)
    {
        _parentScrollRect = parentScrollRect;
    }

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        if (_parentScrollRect != null)
        {
            _parentScrollRect.OnInitializePotentialDrag(eventData);
        }
        base.OnInitializePotentialDrag(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        var sideways = Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y);
        _routeToParent = _parentScrollRect != null && ((!horizontal && sideways) || (!vertical && !sideways));

        if (_routeToParent)
        {
            _parentScrollRect.OnBeginDrag(eventData);
        }
        else
        {
            base.OnBeginDrag(eventData);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (_routeToParent)
        {
            _parentScrollRect.OnDrag(eventData);
        }
        else
        {
            base.OnDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (_routeToParent)
        {
            _parentScrollRect.OnEndDrag(eventData);
        }
        else
        {
            base.OnEndDrag(eventData);
        }
        _routeToParent = false;
    }
}
