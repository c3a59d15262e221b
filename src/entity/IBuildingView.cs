/*
 * Contract for a building's view: visibility, sprite replacement, hiding animations and selection
 * display.
 */
using UnityEngine;

namespace jalnemex.strategy.entity
{
public interface IBuildingView
{
	void SetVisibility(bool isVisible);
	void ReplaceBuildingSprites(Sprite spriteOpaqueSprite);
	void HideAnimations();

	void StartSelection(bool display);
}
}
