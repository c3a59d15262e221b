/*
 * Declares Strange signals that carry an EntityIDPair, plus generic variants that add one, two or
 * three extra payload values of caller-chosen types; none of the classes adds members of its own.
 */
namespace jalnemex.strategy.pathfinding.controller
{
    using jalnemex.core.repositories;
    using jalnemex.strategy.ai;
    using jalnemex.strategy.entity;

    using strange.extensions.command.impl;


    using strange.extensions.signal.impl;

    using jalnemex.strategy.scene.map;



    using jalnemex.strategy.core;

    using UnityEngine;

    using Debug = UnityEngine.Debug;

    public class SeekPathBetweenEntitiesSignal : Signal<EntityIDPair> { }

    public class SeekPathBetweenEntitiesSignal<T> : Signal<EntityIDPair, T> { }

    public class SeekPathBetweenEntitiesSignal<T, U> : Signal<EntityIDPair, T, U> { }

    public class SeekPathBetweenEntitiesSignal<T, U, V> : Signal<EntityIDPair, T, U, V> { }
}
