using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button that clicks once when pressed and keeps clicking while held. The time map gives, by
/// held seconds, the rate from then on: the entry with the largest threshold not above the held
/// time applies, e.g. {0: (0.5 s, 1), 2: (0.1 s, 3)} repeats one click every 0.5 s, then from 2 s
/// three clicks every 0.1 s. OnClick carries the number of clicks.
/// </summary>
public class RepeatableClickButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public event Action<int> OnClick;

    private Dictionary<int, ClickRate> _timeMap;
    private Coroutine _coroutine;

    public void SetTimeMap(Dictionary<int, ClickRate> timeMap)
    {
        _timeMap = timeMap;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        InvalidateCoroutine();
        _coroutine = StartCoroutine(Repeat());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        InvalidateCoroutine();
    }

    /// <summary>
    /// Stops repeating until the next press.
    /// </summary>
    public void InvalidateCoroutine()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
    }

    private IEnumerator Repeat()
    {
        var pressTime = Time.time;
        Click(1);
        while (true)
        {
            var rate = GetRate(Time.time - pressTime);
            if (rate == null)
            {
                yield return null;
                continue;
            }
            yield return new WaitForSeconds(rate.TimeForNextTroopSeconds);
            Click(rate.Multiplier);
        }
    }

    private ClickRate GetRate(float heldSeconds)
    {
        ClickRate rate = null;
        var threshold = int.MinValue;
        if (_timeMap != null)
        {
            foreach (var pair in _timeMap)
            {
                if (pair.Key <= heldSeconds && pair.Key > threshold)
                {
                    threshold = pair.Key;
                    rate = pair.Value;
                }
            }
        }
        return rate;
    }

    private void Click(int count)
    {
        if (OnClick != null)
        {
            OnClick(count);
        }
    }
}
