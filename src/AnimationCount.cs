/*
 * Plays one punch-scale tween on a transform and ignores calls while it runs; the kill callback
 * clears the sequence so the next call can play, and disabling kills it.
 */
using DG.Tweening;
using UnityEngine;

public class AnimationCount : MonoBehaviour
{
    private Sequence _numberSequence;

    protected virtual void OnDisable()
    {
        if(_numberSequence != null)
            _numberSequence.Kill();
    }
    
    public void AnimateCount(bool animate, Transform transform)
    {
        if(!animate || _numberSequence != null) 
            return;
        
        _numberSequence = DOTween.Sequence();
        _numberSequence.Append(transform.DOPunchScale(Vector3.one * 0.5f, 0.3f, 3, 1f)).OnKill(() => _numberSequence = null);
    }
}
