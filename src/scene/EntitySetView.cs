/*
 * Keeps one scene GameObject per entity ID, built from a prefab loaded by path, and keeps it
 * placed and depth-sorted on the map. SetViewData builds the object, shifts its grid coordinates
 * by a size-dependent offset, and derives both the local position and the sorting order from that
 * shifted point. Later calls swap the object for a construction-site or upgraded prefab, attach or
 * remove a work fence, move it, select it or tear it down. The dictionaries keyed by entity ID are
 * the shared state, created in Awake, and SetServices must run before any create or move call
 * because both services are used there. Subclasses hook
 * ExtractEntityComponentViewFromEntityGameObject to pass each new or replacement object on.
 */
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene {
    public class EntitySetView : View {
        /// <summary>
        /// Every live entity object by entity ID; construction and upgrade replacements overwrite
        /// the entry in place.
        /// </summary>
        public Dictionary<int, GameObject> _entityGameObjects;
        /// <summary>
        /// Fence views by entity ID, filled only when the fence prefab carries a FenceView;
        /// RepositionEntity re-sorts these together with their entity.
        /// </summary>
        public Dictionary<int, FenceView> _fenceViews;
        /// <summary>
        /// Fence GameObjects by entity ID, each parented under its entity object, so destroying the
        /// entity object also destroys its fence.
        /// </summary>
        public Dictionary<int, GameObject> _entityBuildingFences;
        /// <summary>
        /// BuildingView of each entity whose prefab has one; entities without it never get an
        /// entry, so DisplayRubble and SetEntityVisibility ignore them.
        /// </summary>
        protected Dictionary<int, BuildingView> _entityBuildingViews;
        /// <summary>
        /// Overwritten by whichever of SetViewData, SetEntityConstructionState or UpgradeEntity
        /// loaded last; it holds no per-entity meaning.
        /// </summary>
        public GameObject buildingPrefab;
        public GameObject fencePrefab;

        public SortingOrderService _sortingOrderService;

        /// <summary>
        /// Input for create, replace, fence and move calls; RepositionEntity writes the offset
        /// coordinates back into Coordinates.
        /// </summary>
        public class ViewData {
            public int EntityID;
            public int Size;
            public string Name;
            public Vector2 Coordinates;
            public string PrefabPath;
            public string ConstructionPrefabPath;
            public string BuildingSitePrefabPath;
            public bool IsVisible;
            public bool IsUpgrading;
            public bool IsBeingConstructed;
            public int Level;
        }

        public jalnemex.strategy.scene.map.MapService _mapService;

        /// <summary>
        /// Must be called before SetViewData, AddEntityWorkFence or RepositionEntity, which
        /// dereference both services.
        /// </summary>
        public void SetServices(SortingOrderService sortingOrderService, jalnemex.strategy.scene.map.MapService mapService) {
            _sortingOrderService = sortingOrderService;
            _mapService = mapService;
        }

        /// <summary>
        /// The dictionaries exist only from here on; Clear checks them for null so it can run
        /// before Awake.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            _entityGameObjects = new Dictionary<int, GameObject>();
            _entityBuildingFences = new Dictionary<int, GameObject>();
            _entityBuildingViews = new Dictionary<int, BuildingView>();
            _fenceViews = new Dictionary<int, FenceView>();
        }

        /// <summary>
        /// Adds the size offset once and uses the shifted point for both depth and position, e.g.
        /// coordinates c with offset o gives GetOrder(c+o, 0) and GetPosition(c+o). The order goes
        /// to a root SpriteRenderer and through ISortingOrderView when present; either may be
        /// missing.
        /// </summary>
        protected GameObject CreateEntityGameObject(GameObject prefab, string gameObjectName, Transform parent, int size, Vector2 coordinates) {
            var coordinateOffset = _mapService.GetCoordinateOffset(size);
            coordinates += coordinateOffset;
            var sortingOrder = _sortingOrderService.GetOrder(coordinates, 0);
            var localPosition = _mapService.GetPosition(coordinates);
            var entityGameObject = CreateGameObject(prefab, gameObjectName, parent, localPosition, Quaternion.identity);
            if (entityGameObject.GetComponent<SpriteRenderer>() != null) {
                entityGameObject.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
            }

            var sortingOrderView = entityGameObject.GetComponent<ISortingOrderView>();
            if (sortingOrderView != null)
                sortingOrderView.SetSortingOrder(_sortingOrderService, sortingOrder);

            return entityGameObject;
        }

        /// <summary>
        /// Instantiates without a parent, then reparents, so localPosition is relative to the new
        /// parent; rotation is set in world space.
        /// </summary>
        public GameObject CreateGameObject(GameObject prefab, string gameObjectName, Transform parent, Vector3 localPosition, Quaternion rotation){
            var entityGameObject = Instantiate(prefab);
            entityGameObject.name = gameObjectName;
            entityGameObject.transform.SetParent(parent);
            entityGameObject.transform.localPosition = localPosition;
            entityGameObject.transform.rotation = rotation;

            return entityGameObject;
        }

        protected void SetSortingOrder(ISortingOrderView view, int order) {
            view.SetSortingOrder(_sortingOrderService, order);
        }
        /// <summary>
        /// Called for every newly created or replacement entity object; the base does nothing,
        /// while HomeSiteEntitySetView forwards the object to its component set views.
        /// </summary>
        protected virtual void ExtractEntityComponentViewFromEntityGameObject(int id, GameObject entityGameObject){}
        
        /// <summary>
        /// Does nothing unless the entity object exists. The fence sits at the entity's origin as
        /// its child. _fenceViews uses Add, which throws if the ID already has a fence view, so a
        /// second fence needs RemoveEntityWorkFence first; the GameObject map just overwrites.
        /// </summary>
        public void AddEntityWorkFence(ViewData viewData) {
            var coordinates = viewData.Coordinates;
            var localPosition = Vector2.zero;
            
            if (_entityGameObjects.ContainsKey(viewData.EntityID)) {
                var entityGameObject = _entityGameObjects[viewData.EntityID];
                    
                this.fencePrefab = Resources.Load<GameObject>(viewData.ConstructionPrefabPath);
                var coordinateOffset = _mapService.GetCoordinateOffset(viewData.Size);
                coordinates += coordinateOffset;
                    
                // Same offset and order formula as CreateEntityGameObject, so the fence starts at
                // the depth the entity had when created.
                var sortingOrder = _sortingOrderService.GetOrder(coordinates, 0);
                var fenceGameObject = CreateGameObject(this.fencePrefab, "Fence (" + viewData.EntityID + ")", entityGameObject.transform, Vector3.zero, Quaternion.identity);
                var fenceView = fenceGameObject.GetComponent<FenceView>();
                    
                if (fenceView != null) {
                    SetSortingOrder(fenceView, sortingOrder);
                    _fenceViews.Add(viewData.EntityID, fenceView);
                }

                _entityBuildingFences[viewData.EntityID] = fenceGameObject;
            }
        }
        
        /// <summary>
        /// Swaps the entity object for the building-site prefab under the same parent, at the same
        /// local position and rotation, keeping the old sorting order. Fences attached to the old
        /// object are destroyed with it, which is why SetViewData adds its fence only after this
        /// call.
        /// </summary>
        public void SetEntityConstructionState(ViewData viewData) {
            if (_entityGameObjects.ContainsKey(viewData.EntityID)) {
                var entityGameObject = _entityGameObjects[viewData.EntityID];
                this.buildingPrefab = Resources.Load<GameObject>(viewData.BuildingSitePrefabPath);

                var newEntityGameObject = Instantiate(this.buildingPrefab);
                newEntityGameObject.name = entityGameObject.name;
                newEntityGameObject.transform.SetParent(entityGameObject.transform.parent);
                newEntityGameObject.transform.localPosition = entityGameObject.transform.localPosition;
                newEntityGameObject.transform.rotation = entityGameObject.transform.rotation;

                //replace entityGameObject with newEntityGameObject
                if (_entityGameObjects.ContainsKey(viewData.EntityID)) {
                    // The order is copied from the old object's ISortingOrderView rather than
                    // recomputed from coordinates; both objects are expected to carry one.
                    var spriteRenderer = _entityGameObjects[viewData.EntityID].GetComponent<ISortingOrderView>();
                    var spriteRenderer2 = newEntityGameObject.GetComponent<ISortingOrderView>();
                    
                    SetSortingOrder(spriteRenderer2, spriteRenderer.SortingOrder);
                    _entityGameObjects[viewData.EntityID] = newEntityGameObject;
                    var newBuildingView = newEntityGameObject.GetComponent<BuildingView>();
                    if (newBuildingView != null) {
                        _entityBuildingViews[viewData.EntityID] = newBuildingView;
                    }
                }

                // Runs before the old object is destroyed; Unity defers Destroy to the end of the
                // frame, so both objects exist until then.
                ExtractEntityComponentViewFromEntityGameObject(viewData.EntityID, newEntityGameObject);
                Destroy(entityGameObject);
            }
        }

        public void SetViewDatas(IList<ViewData> viewDatas) {
            for (var index = 0; index < viewDatas.Count; index++) {
                var viewData = viewDatas[index];
                SetViewData(viewData);
            }
        }
        /// <summary>
        /// This always instantiates a new object. Storing it overwrites the map entry but does not
        /// destroy an object already stored under the same ID.
        /// </summary>
        public void SetViewData(ViewData viewData) {
            var id = viewData.EntityID;
            buildingPrefab = Resources.Load<GameObject>(viewData.PrefabPath);
            // Objects are parented to this view's transform at the offset map position.
            var entityGameObject = CreateEntityGameObject( buildingPrefab, viewData.Name, transform, viewData.Size, viewData.Coordinates);
            _entityGameObjects[id] = entityGameObject;
            var buildingView = entityGameObject.GetComponent<BuildingView>();

            // Prefabs without BuildingView stop here: no level, visibility, component extraction
            // or fences, and no _entityBuildingViews entry.
            if (buildingView == null) {
                return;
            }
            
            // Upgradable Buildings
            var orderedBuildingView = entityGameObject.GetComponent<IOrderedBuildingView>();
            if (orderedBuildingView != null) {
                // The level is passed one higher, e.g. Level 2 sets 3.
                orderedBuildingView.SetLevel(viewData.Level + 1);
            }
            // !Upgradable Buildings
            _entityBuildingViews[id] = buildingView;
            buildingView.SetVisibility(viewData.IsVisible);
            
            //Extensions
            ExtractEntityComponentViewFromEntityGameObject(id, entityGameObject);

            // An upgrading entity keeps its current prefab and only gets a fence.
            if (viewData.IsUpgrading) {
                AddEntityWorkFence(viewData);
            }

            // Order matters: the replacement must exist before the fence is parented to it, or the
            // fence would be destroyed along with the replaced object.
            if (viewData.IsBeingConstructed) {
                SetEntityConstructionState(viewData);
                AddEntityWorkFence(viewData);
            }
        }
        
        /// <summary>
        /// Does nothing for unknown IDs. Writes the offset coordinates back into
        /// viewData.Coordinates, so calling twice with the same ViewData applies the offset twice.
        /// With shouldOffset the movement offset is added, e.g. base order 40 plus offset 5 gives
        /// 45, and the fence view receives the same order.
        /// </summary>
        public void RepositionEntity(ViewData viewData, bool shouldOffset = true) {
            if (_entityGameObjects.ContainsKey(viewData.EntityID)) {
                var coordinateOffset = _mapService.GetCoordinateOffset(viewData.Size);
                viewData.Coordinates = viewData.Coordinates + coordinateOffset;
            
                int sortingOrder = _sortingOrderService.GetOrder(viewData.Coordinates, 0);
                var localPosition = _mapService.GetPosition(viewData.Coordinates);

                if (shouldOffset) {
                    sortingOrder += _mapService.GetMovementOrderOffset(); 
                }
                
                var gameObject = _entityGameObjects[viewData.EntityID];
                
                // Only x and y change; the object's existing z is kept.
                gameObject.transform.localPosition = new Vector3(localPosition.x, localPosition.y, gameObject.transform.localPosition.z);
                if (_entityGameObjects.ContainsKey(viewData.EntityID)) {
                    var spriteView = gameObject.GetComponent<ISortingOrderView>();
                    
                    if (spriteView != null) {
                        SetSortingOrder(spriteView, sortingOrder);
                    }
                }

                if (this._fenceViews.ContainsKey(viewData.EntityID)) {
                    var fenceView = _fenceViews[viewData.EntityID];
                    SetSortingOrder(fenceView, sortingOrder);
                }
            }
        }

        public void RemoveEntityWorkFence(int entityID) {
            if (_entityBuildingFences.ContainsKey(entityID)) {
                var fenceGameObject = _entityBuildingFences[entityID];
            
                // An entry whose stored GameObject is null is removed without being destroyed.
                _entityBuildingFences.Remove(entityID);
                if (fenceGameObject != null) {
                    Destroy(fenceGameObject);
                }
            }

            // Only the map entry is dropped: the FenceView lives on the fence GameObject destroyed
            // above.
            if (_fenceViews.ContainsKey(entityID)) {
                var fenceView = _fenceViews[entityID];
            
                _fenceViews.Remove(entityID);
            }
        }

        /// <summary>
        /// Resets the stored selection to -1 for any known ID, not only the selected one, then
        /// turns off highlighting on its BuildingView.
        /// </summary>
        public void DeselectEntity(int entityID) {
            if (_entityGameObjects.ContainsKey(entityID)) {
                _selectedEntityIndex = -1;
                var buildingView = _entityGameObjects[entityID].GetComponent<BuildingView>();
                if (buildingView != null) {
                    buildingView.StartSelection(false);
                }
            }
        }

        /// <summary>
        /// Removes the fence before the entity object, then drops both map entries for the ID.
        /// </summary>
        public void RemoveEntity (int entityID) {
            RemoveEntityWorkFence(entityID);
            GameObject target = _entityGameObjects.TryGet(entityID);
            target.Destroy();
            _entityBuildingViews.Remove(entityID);
            _entityGameObjects.Remove(entityID);
        }
        
        /// <summary>
        /// Holds the selected entity ID, or -1 for none; UpgradeEntity reads it to restore the
        /// highlight after replacing an object.
        /// </summary>
        protected int _selectedEntityIndex = 0;
        public void SelectEntity(int entityID) {
            // Reset first so an unknown ID leaves nothing selected.
            _selectedEntityIndex = -1;
            if (_entityGameObjects.ContainsKey(entityID)) {
                _selectedEntityIndex = entityID;

                if (_entityGameObjects.ContainsKey(entityID)) {
                    var buildingView = _entityGameObjects[entityID].GetComponent<BuildingView>();
                    if (buildingView != null) {
                        buildingView.StartSelection(true);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the entity object with the upgrade prefab under the same parent, at the same
        /// position, rotation and sorting order, setting its level to Level + 1. Fences attached to
        /// the old object go with it; their stored entries then compare equal to null, which
        /// RemoveEntityWorkFence handles.
        /// </summary>
        public void UpgradeEntity(ViewData viewData) {
            var level = viewData.Level;

            if (_entityGameObjects.ContainsKey(viewData.EntityID)) {
                var gameObject = _entityGameObjects[viewData.EntityID];
                this.buildingPrefab = Resources.Load<GameObject>(viewData.PrefabPath);
                var newGameobject = Instantiate(this.buildingPrefab);
                newGameobject.name = gameObject.name;
                newGameobject.transform.SetParent(gameObject.transform.parent);
                newGameobject.transform.localPosition = gameObject.transform.localPosition;
                newGameobject.transform.rotation = gameObject.transform.rotation;
                
                if (_entityGameObjects.ContainsKey(viewData.EntityID)) {
                    var spriteRenderer = _entityGameObjects[viewData.EntityID].GetComponent<ISortingOrderView>();
                    var spriteRenderer2 = newGameobject.GetComponent<ISortingOrderView>();
                    var orderedBuildingView = newGameobject.GetComponent<IOrderedBuildingView>();
                    
                    if (orderedBuildingView != null) {
                        orderedBuildingView.SetLevel(level + 1);
                    }
                    
                    SetSortingOrder(spriteRenderer2, spriteRenderer.SortingOrder);
                    _entityGameObjects[viewData.EntityID] = newGameobject;
                    var newBuildingView = newGameobject.GetComponent<BuildingView>();
                    if (newBuildingView != null) {
                        _entityBuildingViews[viewData.EntityID] = newBuildingView;
                    }

                    // The new object starts unselected, so selection is applied again to whichever
                    // entity is currently selected.
                    if (_entityGameObjects.ContainsKey(this._selectedEntityIndex)) {
                        var buildingView = _entityGameObjects[this._selectedEntityIndex].GetComponent<BuildingView>();
                        if (buildingView != null) {
                            buildingView.StartSelection(true);
                        }
                    }
                }

                // Destroy is deferred to the end of the frame, so the component views receive the
                // new object while the old one still exists.
                Destroy(gameObject.gameObject);
                ExtractEntityComponentViewFromEntityGameObject(viewData.EntityID, newGameobject);
            }
        }

        /// <summary>
        /// Destroys every entity object and every stored fence, then empties all maps; the null
        /// checks let this run before Awake.
        /// </summary>
        public virtual void Clear() {
            if (_entityBuildingViews != null) {
                _entityBuildingViews.Clear();
            }

            if (_fenceViews != null) {
                _fenceViews.Clear();
            }

            if (_entityGameObjects != null) {
                // Keys are copied first so the loop can write into the dictionary while iterating
                // over them.
                var entityIDs = new List<int>(_entityGameObjects.Keys);
                foreach (var entityID in entityIDs) {
                    var entityGameObject = _entityGameObjects[entityID];
                    _entityGameObjects[entityID] = null;
                    Destroy(entityGameObject);
                }

                _entityGameObjects.Clear();
            }
            
            if (_entityBuildingFences != null) {
                var entityIDs = new List<int>(_entityBuildingFences.Keys);
                foreach (var entityID in entityIDs) {
                    var fenceGameObject = _entityBuildingFences[entityID];
                    _entityBuildingFences[entityID] = null;
                    Destroy(fenceGameObject);
                }

                _entityBuildingFences.Clear();
            }
        }

        /// <summary>
        /// Does nothing if the ID has no BuildingView entry or the stored view was destroyed;
        /// otherwise swaps in the rubble sprite and hides animated and hidable parts.
        /// </summary>
        public void DisplayRubble(int entityID, Sprite rubbleOpaqueSprite) {
            if(!_entityBuildingViews.TryGetValue(entityID, out var buildingView))
                return;
            
            if(buildingView == null) return;
            
            buildingView.ReplaceBuildingSprites(rubbleOpaqueSprite);
            buildingView.HideAnimations();
            buildingView.HideHidable();
        }

        /// <summary>
        /// Entities created without a BuildingView are ignored.
        /// </summary>
        public void SetEntityVisibility(int entityID, bool isVisible) {
            if (_entityBuildingViews.TryGetValue(entityID, out var buildingView) && buildingView != null) {
                buildingView.SetVisibility(isVisible);
            }
        }

    }
}
