using strange.extensions.mediation.impl;
using UnityEngine;
using Component = UnityEngine.Component;

namespace jalnemex.strategy.scene.homesite {
    public class HomeSiteEntitySetView : EntitySetView {
        [SerializeField]
        private Transform[] _entityComponentSetTransforms;
#if UNITY_EDITOR
        [Space(16)]
#endif
        [SerializeField]
        private IEntityComponentSetView[] _entityComponentSetViews;

        protected override void Awake() {
            base.Awake();

            _entityComponentSetViews = new IEntityComponentSetView[_entityComponentSetTransforms.Length];
            for (var index = 0; index < _entityComponentSetTransforms.Length; index++) {
                _entityComponentSetViews[index] = _entityComponentSetTransforms[index].GetComponent<IEntityComponentSetView>();
            }
        }

        protected override void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject) {
            for (var index = 0; index < _entityComponentSetViews.Length; index++) {
                _entityComponentSetViews[index].ExtractEntityComponentViewFromEntityGameObject(entityID, entityGameObject);
            }
        }

        public override void Clear() {
            base.Clear();
            for (var index = 0; index < _entityComponentSetViews.Length; index++) {
                _entityComponentSetViews[index].Clear();
            }
        }

    }
}
