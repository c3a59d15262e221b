/*
 * Contract for gathering an entity's component views from its GameObject, by entity ID, and
 * clearing them.
 */
using UnityEngine;

public interface IEntityComponentSetView
{
	void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject);
	void Clear();
}
