/*
 * Abstract View base for component set views; subclasses implement per-entity component extraction
 * and Clear.
 */
using jalnemex.strategy.scene;
using strange.extensions.mediation.impl;
using UnityEngine;

public abstract class BaseComponentSetView : View, IEntityComponentSetView {
    public abstract void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject);
    public abstract void Clear();
}
