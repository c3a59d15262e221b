/*
 * Contract for a sprite animator. It sets or reads its animation request, fills a caller-supplied
 * buffer with its sprite request, and applies sprite info.
 */
using UnityEngine;
using UnityEngine.Events;

namespace core.spriteanimations
{
public interface ISpriteAnimator
{
	void SetAnimationRequest(AnimationRequest request, bool force);
	AnimationRequest GetAnimationRequest();
	void GetSpriteAnimationRequest(SpriteAnimationRequest buffer);
	void ApplySpriteInfo(SpriteInfo itemSpriteInfo);
}
}
