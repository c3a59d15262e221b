/*
 * Signal with no payload, named for saving the offence set model.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.offence
{
    public class SaveOffenceSetModelSignal : Signal
    {

    }
}
