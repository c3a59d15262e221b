/*
 * Puts Unity's coroutine start and stop calls behind an interface that also requires Initialize
 * from IInitializable.
 */
using System.Collections;
using UnityEngine;

namespace jalnemex.strategy
{
    public interface ICoroutineRunner : IInitializable
    {
        Coroutine StartCoroutine(IEnumerator method);

        void StopCoroutine(IEnumerator routine);

        void StopCoroutine(Coroutine routine);
    }
}
