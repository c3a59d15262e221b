/*
 * On RemoveAllTumbstonesSignal, fades out every tumbstone view and then asks TumbstoneController
 * to remove them all. The views are found by filtering the building view repository by EntityType.
 * A DOTween sequence drives the alpha of each view's Domain animator renderer from 1 to 0 over
 * _fadeOutDuration seconds.
 */
using System.Linq;
using DG.Tweening;
using jalnemex.strategy.buildings;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.entity.tumbstone;
using jalnemex.strategy.core;
using jalnemex.core.repositories;
using UnityEngine;

namespace scene.homeSite.view
{
    public class TumbstoneMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject] public BuildingViewLayer BuildingViewLayer { get; set; }
        [Inject] public IUnindexedComponentRepository<GameEntityView, GameEntity> BuildingViews { get; set; }
        [Inject] public RemoveAllTumbstonesSignal      RemoveAllTumbstonesSignal      { get; set; }
        [Inject] public TumbstoneController       TumbstoneController       { get; set; }
        /// <summary>
        /// Fade length in seconds; with 1, the alpha falls from 1 to 0 over one second before
        /// removal.
        /// </summary>
        private float                          _fadeOutDuration = 1f;
        private Sequence toggleStateSequence;

        public override void OnRegister()
        {
            RemoveAllTumbstonesSignal.AddListener(RemoveAllTumbstones);
        }

        public override void OnRemove()
        {
            RemoveAllTumbstonesSignal.RemoveListener(RemoveAllTumbstones);
        }

        private void RemoveAllTumbstones()
        {
            // ToArray takes a snapshot, so the fade works on the views that exist at this moment
            // even if the repository changes while it runs.
            var tumbstones = BuildingViews.Items().Where(x => x.EntityType == EntityType.Tumbstone).ToArray();
            // Kill does not complete the sequence by default, so a killed fade never fires its
            // OnComplete removal; only the newest sequence removes the tumbstones.
            if (toggleStateSequence != null)
            {
                toggleStateSequence.Kill();
            }

            toggleStateSequence = DOTween.Sequence();
            toggleStateSequence.Append(DOVirtual.Float(1f, 0f, _fadeOutDuration, value =>
            {
                for (int i = 0; i < tumbstones.Length; i++)
                {
                    GameEntityView tumbstone = tumbstones[i];
                    AnimatorPart domainAnimation =
                       tumbstone.GetAnimationPartByType(AnimatorPartType.Domain);
                    // Color is a struct, so the copy is changed and then written back for the new
                    // alpha to take effect.
                    Color tempColor = domainAnimation.Renderer.color;
                    tempColor.a = value;
                    domainAnimation.Renderer.color = tempColor;
                }
              
            }));
            toggleStateSequence.OnComplete(() => TumbstoneController.RemoveAll());
          
        }
    }
}
